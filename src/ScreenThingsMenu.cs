/*
 * Menu of thing categories. Start hides the Human, Elf, Chaos and Scaly buttons and sets up the
 * tutorial pointer, and each Action method passes a fixed category key to TransitionForward. The
 * pointer is cleared when the screen finishes animating out.
 */
using UnityEngine;

public class ScreenThingsMenu : ScreenBase
{
    public GameObject oContainer;
    public GameObject oButtonSkaven;
    
    public GameObject oButtonHuman;
    public GameObject oButtonDead;
    public GameObject oButtonElf;
    public GameObject oButtonChaos;
    public GameObject oButtonBig;
    public GameObject oButtonScaly;

    protected override void Start()
    {
        // One flag drives all four buttons, so they are shown or hidden together.
        bool show = false;
        oButtonHuman.SetActive(show);
        oButtonElf.SetActive(show);
        oButtonChaos.SetActive(show);
        
        oButtonScaly.SetActive(show);
        
        // The Skaven pointer takes priority, and the tutorial is moved to Back only when that
        // pointer is not wanted. Both happen before base.Start runs.
        if (TutorialManager.GetInstance().PointToSkaven())
        {           
            Vector2 offset = new Vector2(200, 0);          
            UIController.GetInstance().SetTutorialPointer(oButtonSkaven.transform.position, offset, 1f, -220);
        }
        else if (TutorialManager.GetInstance().PointToExitThings())
        {
            UIController.GetInstance().SetTutorialToBack();
        }
        
        base.Start();
    }   
    
     protected override void FinishAnimatingOut()
    {
        UIController.GetInstance().ClearTutorialPointer();
        base.FinishAnimatingOut();
    }
    
    private void ActionSkaven()
    {       
        TransitionForward("SKAVEN");
    }
    
    private void ActionDwarf()
    {
        TransitionForward("DWARF");
    }
    
    private void ActionGreen()
    {
        TransitionForward("ORC");
    }
    
    private void ActionHuman()
    {
        TransitionForward("HUMAN");
    }
    
    private void ActionDead()
    {
        TransitionForward("DEAD");
    }
    
    private void ActionElf()
    {
        TransitionForward("ELF");
    }
    
    private void ActionChaos()
    {
        TransitionForward("CHAOS");
    }
    
    private void ActionBig()
    {
        TransitionForward("BIG");
    }
    
    private void ActionScaly()
    {
        TransitionForward("SCALY");
    }
}
