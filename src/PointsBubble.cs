using UnityEngine;

public class PointsBubble : MonoBehaviour
{

    public UILabel Points;                  // Label that displays our text

    Vector3 _sourcePosition;                // The position where we appear

    void Awake ()
    {
        // Disable our text
        Points.enabled = false;
    }

    // Initialization
    void Start()
    {
    }

    public void SetScore(string text, int score, Vector2 newPosition, bool screenSpace = false)
    {
        //Add if check so sprite doesn't show after crash
        if(score <= 0)
        {
            Points.enabled = false;
            return;
        }

        // Place us below the UIController as it we're on the same layer as the messages
        if(UIController.GetInstance()!=null)
        {
            transform.parent = UIController.GetInstance().RootPanel.transform;
        }

        // Enable our text
        Points.enabled = true;

        // Set to new score
        if(text!=null && text.Length>0)
        {
            Points.text = text + "\n" + score.ToString("n0");
        }
        else
        {
            Points.text = score.ToString("n0");
        }
        _sourcePosition = newPosition;

        // If it is in screen space we do not need to use the camera to refine the position
        if(screenSpace)
        {
            transform.position = _sourcePosition;
        }
        else if (UIController.GetInstance() != null)
        {
            // Match the position to the real position in the game world
            transform.position = UIController.GetInstance().TransformGameWorldPositionToUIScreenPosition(_sourcePosition, true);
        }

        // Set position so it dont go outside bounds
        if (UIController.GetInstance() != null)
        {
            UIWidget hud = UIController.GetInstance().HUD.GetComponent<UIWidget>();
            float halfWidth = hud.width * 0.5f;
            float halfHeight = hud.height * 0.5f;

            float halfTextWidth = Points.width / 1.5f;
            float halfTextHeight = Points.height / 1.5f;

            float left = transform.localPosition.x - halfTextWidth;
            float right = transform.localPosition.x + halfTextWidth;
            float up = transform.localPosition.y + halfTextHeight; 

            // Checking Horzontal
            if (left < -halfWidth)  // Off left side
            {
                Vector3 cur = transform.localPosition;
                cur.x = -halfWidth + halfTextWidth;
                transform.localPosition = cur;
            }

            if (right > halfWidth)  // Off right side
            {
                Vector3 cur = transform.localPosition;
                cur.x = halfWidth - halfTextWidth;
                transform.localPosition = cur;
            }

            // Check Vertical
            if (up > halfHeight)  // Off up side
            {
                Vector3 cur = transform.localPosition;
                cur.y = halfHeight - halfTextHeight;
                transform.localPosition = cur;
            }
        }

        transform.localScale = Vector3.one;

        // Start animation
        UITweener[] tweeners = GetComponentsInChildren<UITweener>();
        for (int i = 0; i < tweeners.GetLength(0); i++)
        {
            tweeners[i].ResetToBeginning();
            tweeners[i].PlayForward();
        }
    }

    public void FinishAnimation()
    {
        // Hide us
        Points.enabled = false;
        //Returns pool points to the pool for re-use, removing the need for deletion and regeneration
        if(MainObjectPool.GetInstance() != null)
        {
            MainObjectPool.GetInstance().PoolObject(gameObject);
        }
    }
}
