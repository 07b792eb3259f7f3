/*
 * Tests a run from StartRun onward, driving the wheel with Roll, pressed buttons and direct calls
 * on Player, GameLogic and the save. Several tests build a level's ground in code through Part and
 * LevelGround: a block template, a pool tagged ObjectPool and a still-inactive Ground. The test
 * sets the ground's chances, activates it, then counts the blocks and actors it lays. Other tests
 * place enemies and pickups beside the wheel and fire OnTriggerEnter through Touch, then check
 * score, kills, energy, fever, mission progress and the HUD. The pause, restart and quit tests
 * follow UIController's state and Time.timeScale.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The run in an empty level, from the map's Play to death, pause, restart and quit.
public class RunTests : PlayTest
{
    // An enemy that is falling, as one the wheel threw up would be.
    public class FallingEnemy : Enemy
    {
        public void Fall()
        {
            // Sets the inherited _velocity straight down at 5 per second, which makes this the
            // falling target the lightning test needs.
            _velocity = Vector3.down * 5f;
        }
    }

    [Fact]
    public void JumpTwiceAtMostAndDieWhenStuck()
    {
        BootToMainMenu();
        StartRun();
        // Each of the first two presses sets the upward velocity to JumpIntensity. The body is
        // stopped between presses so each one is measured from rest. The third press adds nothing,
        // so two jumps is the limit.
        Boot.Press("Jump");
        Assert.Equal(Wheel.JumpIntensity, Wheel.Velocity.y);
        Wheel.Body.velocity = Vector3.zero;
        Boot.Press("Jump");
        Assert.Equal(Wheel.JumpIntensity, Wheel.Velocity.y);
        Wheel.Body.velocity = Vector3.zero;
        Boot.Press("Jump");
        Assert.Equal(0f, Wheel.Velocity.y);

        // At x 1000 the speed multiplier is above 1. One second later the wheel is dead and the UI
        // is in cooldown.
        Wheel.transform.position = new Vector3(1000f, 20f, 0f);
        Roll(0.1f);
        Assert.True(Wheel.GetSpeedMultiplier() > 1f);

        Boot.Wait(1);
        Assert.True(Wheel.IsDead);
        Assert.Equal(UIController.State.InCooldown, State);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    // A piece a level scene would hold: an inactive template when it has no parent, else a part of one.
    static GameObject Part(string name, GameObject parent, params System.Type[] types)
    {
        GameObject part = new GameObject(name);
        // With no parent the part is made inactive, so the components added below stay asleep as a
        // template until something activates a copy. A child part is inactive with its parent.
        if (parent != null)
        {
            part.transform.parent = parent.transform;
        }
        else
        {
            part.SetActive(false);
        }
        foreach (System.Type type in types)
        {
            part.AddComponent(type);
        }
        return part;
    }

    // A level's ground as a scene would hold it: a block template, the level's pool of blocks and actors, and the
    // Ground (still inactive) laying those blocks with the given actors.
    static Ground LevelGround(ActorList[] actorLists, params GameObject[] actors)
    {
        GameObject block = Part("Block", null, typeof(GeneratedBlock));
        GeneratedBlock generated = block.GetComponent<GeneratedBlock>();
        // Top and side get colliders; front and back are only meshes.
        generated.oTopMesh = Part("Top", block, typeof(MeshFilter), typeof(MeshCollider));
        generated.oSideMesh = Part("Side", block, typeof(MeshFilter), typeof(MeshCollider));
        generated.oFrontMesh = Part("Front", block, typeof(MeshFilter));
        generated.oBackMesh = Part("Back", block, typeof(MeshFilter));
        generated.oDecorations = new GameObject[0];
        // The block comes first in the pool's prefabs, so the pool's list 0 holds blocks. The test
        // reads that list later on.
        GameObject pool = Part("Pool", null, typeof(ObjectPool));
        pool.tag = "ObjectPool";
        pool.GetComponent<ObjectPool>().objectPrefabs = new[] { block }.Concat(actors).ToArray();
        // The pool is woken only after its tag and prefabs are set. The Ground is returned still
        // inactive, so callers can set EnemyChance before it wakes.
        pool.SetActive(true);
        Ground ground = Part("Ground", null, typeof(Ground)).GetComponent<Ground>();
        ground.oLibrary = new[] { block };
        ground.oActorLists = actorLists;
        // With no spacing, each block should start exactly where the previous one ends, which the
        // test checks to three decimals.
        ground.MaxSpacing = 0f;
        return ground;
    }

    [Fact]
    public void GroundLaysBlocksAheadAndPoolsThoseBehind()
    {
        BootToMainMenu();
        StartRun();
        Ground ground = LevelGround(new ActorList[0]);
        ground.gameObject.SetActive(true);
        ObjectPool pool = GameObject.FindGameObjectWithTag("ObjectPool").GetComponent<ObjectPool>();
        float start = Wheel.X;
        Roll(6);

        Block[] blocks = ground.GetComponentsInChildren<Block>().OrderBy(b => b.transform.position.x).ToArray();
        // After six seconds only two blocks are active. The first ends no more than 8 units behind
        // the wheel, and the second reaches at least 10 units ahead.
        Assert.Equal(2, blocks.Length);
        Assert.Equal(blocks[0].transform.position.x + blocks[0].Width, blocks[1].transform.position.x, 3);
        Assert.True(blocks[0].transform.position.x + blocks[0].Width >= Wheel.X - 8f);
        Assert.True(blocks[1].transform.position.x + blocks[1].Width >= Wheel.X + 10f);
        // Five blocks rolled over, three ever made: those behind went back to the pool and came out again.
        Assert.True(Wheel.X - start > 80f);
        // The blocks in pool list 0 plus the active ones come to three, so blocks left behind were
        // reused rather than made anew.
        Assert.Equal(3, pool.pooledObjects[0].Count + blocks.Length);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    // A spawnable's run of back-to-back spawns reaches past its minimum of one: once the first actor
    // is out and no new run can start, the next block still gets one (a run of one comes once in a million).
    // Each actor's IObjectSpawner puts its rider where it stands.
    // The stand-in's raycasts find no ground, so each actor logs that; no error count is checked here.
    [Fact]
    public void GroundSpawnsRunsLongerThanTheMinimum()
    {
        BootToMainMenu();
        StartRun();
        GameObject actor = Part("Actor", null, typeof(DespawnDistance), typeof(Spawnable));
        GameObject rider = Part("Rider", null, typeof(DespawnDistance));
        // A maximum of a million lets the spawn run carry on past the first actor. Its ObjectSpawn
        // places the rider at the actor's own transform.
        actor.GetComponent<Spawnable>().MaxConsecutiveSpawns = 1000000;
        actor.AddComponent<ObjectSpawn>().Spawners = new[] { new ObjectSpawn.Spawner { oTransform = actor.transform, oPrefab = rider } };
        Ground ground = LevelGround(new[] { new ActorList { Range = new Vector2(float.MinValue, -1f), Actors = new[] { actor } } }, actor, rider);
        // A chance of 1 makes the first block spawn an actor. The next frame must show exactly one
        // Spawnable, with the rider at the same position.
        ground.EnemyChance = 1f;
        ground.gameObject.SetActive(true);
        Boot.Wait(1f / 30f);
        Spawnable first = Assert.Single(Object.FindObjectsOfType<Spawnable>());
        Assert.Equal(first.transform.position, Object.FindObjectsOfType<DespawnDistance>().Single(d => d.name == "Rider").transform.position);

        // A chance of 0 stops any new run from starting, so the second Spawnable can only come
        // from the run already going.
        ground.EnemyChance = 0f;
        Roll(0.5f);
        Assert.Equal(2, ground.GetComponentsInChildren<Block>().Length);
        Assert.Equal(2, Object.FindObjectsOfType<Spawnable>().Length);
    }

    // Deep in the overlap of two actor lists, the newer list is the one that spawns.
    [Fact]
    public void GroundTakesTheNewerActorListDeepInTheirOverlap()
    {
        BootToMainMenu();
        StartRun();
        GameObject older = Part("Older", null, typeof(DespawnDistance), typeof(Spawnable));
        GameObject newer = Part("Newer", null, typeof(DespawnDistance), typeof(Spawnable));
        // Both ranges hold the wheel's x. The newer list, second in the array, starts a million
        // units lower, and it is the one expected to spawn.
        Ground ground = LevelGround(new[] {
            new ActorList { Range = new Vector2(float.MinValue, Wheel.X + 1f), Actors = new[] { older } },
            new ActorList { Range = new Vector2(Wheel.X - 1000000f, -1f), Actors = new[] { newer } } }, older, newer);
        ground.EnemyChance = 1f;
        ground.gameObject.SetActive(true);
        Boot.Wait(1f / 30f);
        Assert.Equal("Newer", Object.FindObjectsOfType<Spawnable>().First().name);
    }

    // An actor without a Spawnable goes back to the pool with an error, and the ground goes on.
    [Fact]
    public void GroundPutsBackAnActorThatCannotSpawn()
    {
        BootToMainMenu();
        StartRun();
        // This actor has no Spawnable. After rolling, no active object named "Actor" may remain,
        // because FindObjectsOfType sees only active objects.
        GameObject actor = Part("Actor", null, typeof(DespawnDistance));
        Ground ground = LevelGround(new[] { new ActorList { Range = new Vector2(float.MinValue, -1f), Actors = new[] { actor } } }, actor);
        ground.EnemyChance = 1f;
        ground.gameObject.SetActive(true);
        Roll(0.5f);
        Assert.Equal(2, ground.GetComponentsInChildren<Block>().Length);
        Assert.DoesNotContain(Object.FindObjectsOfType<DespawnDistance>(), d => d.name == "Actor");
    }

    // A barrier woken in the bottom half of its clock shows the side whose collider is on; a pillar falls once and lies still.
    [Fact]
    public void BarrierShowsTheSideThatBlocksAndAPillarFallsOnce()
    {
        BootToMainMenu();
        StartRun();
        GameObject gate = new GameObject("Barrier");
        // The barrier is built inactive so its parts and timing are set before it wakes.
        gate.SetActive(false);
        Barrier barrier = gate.AddComponent<Barrier>();
        barrier.oColliderTop = Part("ColliderTop", gate);
        barrier.oColliderBottom = Part("ColliderBottom", gate);
        barrier.oVisualsTop = Part("VisualsTop", gate);
        barrier.oVisualsBottom = Part("VisualsBottom", gate);
        barrier.BarrierIsVfx = false;
        // Here Time.time equals one and a half durations when the barrier wakes. For example, at
        // time 12 the duration is 8.
        barrier.BarrierDuration = Time.time / 1.5f;
        gate.SetActive(true);
        Roll(0.1f);
        Assert.True(barrier.oColliderBottom.activeSelf && barrier.oVisualsBottom.activeSelf);
        Assert.False(barrier.oColliderTop.activeSelf || barrier.oVisualsTop.activeSelf);

        GameObject column = new GameObject("Column");
        Part("Pillar", column, typeof(Pillar));
        // The rotation is taken after 2.5 seconds and must not change over the next half second.
        // The column's forward axis ends pointing up, so the pillar lies still.
        Roll(2.5f);
        Quaternion fallen = column.transform.localRotation;
        Roll(0.5f);
        Assert.Equal(fallen, column.transform.localRotation);
        Assert.Equal(1f, (fallen * Vector3.forward).y, 3);
    }

    // A second manager or wheel that wakes, as a reloaded scene's would, leaves the first in charge.
    [Fact]
    public void ASecondSingletonWakingLeavesTheFirstInCharge()
    {
        BootToMainMenu();
        StartRun();
        Enemy enemy = PlaceEnemy<Enemy>("clanrat", Vector3.right * 20f);
        Player wheel = Wheel;
        UIController ui = UIController.GetInstance();
        ObjectPool pool = MainObjectPool.GetInstance();
        new GameObject("Enemies").AddComponent<EnemyManager>();
        new GameObject("Wheel").AddComponent<Player>();
        new GameObject("UI").AddComponent<UIController>();
        GameObject pool2 = new GameObject("Pool");
        // The second pool is made inactive first, so its empty prefab list is set before it wakes.
        pool2.SetActive(false);
        pool2.AddComponent<MainObjectPool>().objectPrefabs = new GameObject[0];
        pool2.SetActive(true);
        Roll(0.1f);

        // The first wheel, UI and pool stay the instances in charge, and the earlier enemy is
        // still listed by the manager.
        Assert.Same(wheel, Wheel);
        Assert.Same(ui, UIController.GetInstance());
        Assert.Same(pool, MainObjectPool.GetInstance());
        Assert.Contains(enemy, EnemyManager.GetInstance().GetAll());
    }

    [Fact]
    public void SmashingAnEnemyScoresCountsTheKillAndShowsABubble()
    {
        BootToMainMenu();
        StartRun();
        Enemy enemy = PlaceEnemy<Enemy>("clanrat", Vector3.right);
        Touch(enemy);
        Roll(0.1f);

        Assert.False(enemy.IsAlive());
        // PlaceEnemy gives every enemy a score of 50. That score reaches the wheel and shows up in
        // the on-screen bubble.
        Assert.Equal(50, Wheel.Score);
        Assert.Equal(1, GameLogic.GetInstance().GetTotalKills());
        string look = Boot.Look();
        Assert.Contains("50", look);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void SmashingAnAssassinThrowsScoresAndCountsIt()
    {
        BootToMainMenu();
        StartRun();
        Assassin assassin = PlaceEnemy<Assassin>("assassin", Vector3.right * 6f);
        // A Rigidbody on the enemy's root gives the throw a body to move, and the test expects a
        // non-zero velocity.
        assassin.transform.parent.gameObject.AddComponent<Rigidbody>();
        Touch(assassin);
        Roll(0.1f);

        Assert.False(assassin.IsAlive());
        Assert.NotEqual(Vector3.zero, assassin.velocity);
        Assert.Equal(50, Wheel.Score);
        Assert.Equal(1, GameLogic.GetInstance().GetTotalKills());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void DamageDrainsEnergyUntilTheWheelDiesThenResultsFollow()
    {
        BootToMainMenu();
        // Mission 4 is used here. The asserts show that 400 damage takes 0.4 of the energy, so the
        // next 600 empties it. The death counts once toward the mission, and results follow the
        // cooldown within 3.5 seconds.
        StartRun(4);
        Touch(PlaceEnemy<Enemy>("dwarf", Vector3.right, 400));
        Assert.Equal(0.6f, Wheel.Energy, 3);
        Touch(PlaceEnemy<Enemy>("dwarf", Vector3.right, 600));
        Assert.True(Wheel.IsDead);
        Assert.Equal(1, Save.GetMissionProgressForRegion(Regions.Id.EMPIRE).progress);
        Assert.Equal(UIController.State.InCooldown, State);
        Boot.Wait(3.5f);
        Assert.Equal(UIController.State.InResults, State);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void FullFeverShieldsFromDamageThenRunsOut()
    {
        BootToMainMenu();
        StartRun(5);
        // A score of 1000 reaches fever level 2 and counts toward mission 5. While in fever, 500
        // damage leaves energy full, and 5.5 seconds later the fever and its HUD tween have ended.
        Wheel.AddScore(1000);
        Roll(0.1f);
        Assert.True(Wheel.IsFever);
        Assert.Equal(2, Wheel.FeverLevel);
        Assert.True(UIController.GetInstance().HUD.oFeverTween.enabled);
        Assert.Equal(1, Save.GetMissionProgressForRegion(Regions.Id.EMPIRE).progress);
        Wheel.AddDamage(500);
        Assert.Equal(1f, Wheel.Energy);

        Roll(5.5f);
        Assert.False(Wheel.IsFever);
        Assert.False(UIController.GetInstance().HUD.oFeverTween.enabled);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void ChargedLightningStrikesAFallingEnemyInRange()
    {
        BootToMainMenu();
        StartRun();
        // The 1000 score charges the lightning. The enemy sits 3 units ahead and 2.5 units up,
        // falling, and must die within 0.7 seconds of game time with the bolt aimed at it.
        Wheel.AddScore(1000);
        FallingEnemy enemy = PlaceEnemy<FallingEnemy>("clanrat", new Vector3(3f, 2.5f, 0f));
        enemy.Fall();
        WaitFor(() => !enemy.IsAlive(), 0.7f);

        Assert.Same(enemy.gameObject, Wheel.GetComponentInChildren<DigitalRuby.ThunderAndLightning.LightningBoltPrefabScript>().Destination);
        Assert.Equal(1, GameLogic.GetInstance().GetTotalKills());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void WarpstoneAddsToTheRunAndTheSave()
    {
        BootToMainMenu();
        StartRun(3);
        int saved = Save.Currency;
        GameObject stone = new GameObject("Warpstone");
        stone.transform.position = Wheel.transform.position;
        // An empty clip array lets the pickup run without any sound.
        stone.AddComponent<Warpstone>().Pickup = new AudioClip[0];
        Touch(stone.transform);
        Roll(0.1f);

        // One warpstone counts in the run, in the save, in the HUD label and toward mission 3.
        Assert.Equal(1, GameLogic.GetInstance().GetCurrency());
        Assert.Equal(saved + 1, Save.Currency);
        Assert.Equal("1", UIController.GetInstance().HUD.oCurrency.text);
        Assert.Equal(1, Save.GetMissionProgressForRegion(Regions.Id.EMPIRE).progress);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void TravelMissionIsDoneAtItsDistanceAndTheBannerSaysSo()
    {
        BootToMainMenu();
        StartRun(2);
        ScreenHUD hud = UIController.GetInstance().HUD;
        // The test expects x 510 to be past mission 2's distance, so the mission is done and its
        // banner shows.
        Wheel.transform.position = new Vector3(510f, 20f, 0f);
        Roll(0.1f);

        Assert.True(Save.GetMissionProgressForRegion(Regions.Id.EMPIRE).done);
        Assert.True(hud.oMissionBox.gameObject.activeSelf);
        Assert.Contains(hud.oMission.text, Boot.Look());
        Assert.Equal(Utils.FormatLargeInteger((int)Wheel.transform.position.x), hud.oDistance.text);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void HudShowsScoreFeverAndEnergy()
    {
        BootToMainMenu();
        StartRun();
        ScreenHUD hud = UIController.GetInstance().HUD;
        // The asserts show that 250 score fills a quarter of the meter at level 1, and that 100
        // damage sets the first damage ring to half alpha.
        Wheel.AddScore(250);
        Wheel.AddDamage(100);
        Roll(0.1f);

        Assert.Equal("250", hud.oScore.text);
        Assert.Equal(0.25f, hud.oMeter.fillAmount, 3);
        Assert.Equal("1", hud.oLevel.text);
        Assert.Equal(0.5f, hud.oDamageRing[0].alpha, 3);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void PauseStopsTimeAndResumeGoesOn()
    {
        BootToMainMenu();
        StartRun();
        Assert.True(Boot.Click("HudPause"));
        Assert.Equal(UIController.State.InPause, State);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("[Resume]", Boot.Look());

        // Tap is used instead of Boot.Click, whose added second would let the stopped wheel die.
        // Pressing Cancel afterwards pauses the game again.
        Tap("Resume");
        Assert.Equal(UIController.State.InGame, State);
        Assert.Equal(1f, Time.timeScale);
        Boot.Press("Cancel");
        Boot.Wait(0.1f);
        Assert.Equal(UIController.State.InPause, State);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void RestartFromPauseAndFromTheHudBeginsTheLevelAgain()
    {
        BootToMainMenu();
        StartRun();
        Wheel.AddScore(100);
        Boot.Click("HudPause");
        Boot.Click("Restart");
        RollUntil(() => State == UIController.State.InGame);
        // A restart resets the score to 0 and sets time running again.
        Assert.Equal(0, Wheel.Score);
        Assert.Equal(1f, Time.timeScale);

        Roll(1);
        // A press on HudRestart, with no release, is enough to pass through InRestartGame and back
        // to InGame with a live wheel.
        UICamera.Notify(GameObject.Find("HudRestart"), "OnPress", true);
        RollUntil(() => State == UIController.State.InRestartGame);
        RollUntil(() => State == UIController.State.InGame);
        Assert.False(Wheel.IsDead);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void QuitFromPauseUnloadsTheLevelAndShowsTheMap()
    {
        BootToMainMenu();
        StartRun();
        Boot.Click("HudPause");
        Go("Quit", UIController.State.InMap);

        // Quitting deactivates the wheel, removes the HUD and sets time back to normal.
        Assert.False(Wheel.gameObject.activeSelf);
        Assert.Null(Object.FindObjectOfType<ScreenHUD>());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    // Rules of the mission count: a KILL mission counts only its thing, PLAY counts a death, and a
    // SingleRun mission starts again from zero each run.
    [Fact]
    public void MissionsCountOnlyTheirOwnEvents()
    {
        BootToMainMenu();
        StartRun(8);
        GameLogic logic = GameLogic.GetInstance();
        GameState.MissionProgress progress = Save.GetMissionProgressForRegion(Regions.Id.EMPIRE);
        // Of the dwarf, the clanrat, the null thing, the fever, the currency and the play, only
        // one event counts toward mission 8. All three kills still count in the run.
        logic.RecordKill("dwarf");
        logic.RecordKill("clanrat");
        logic.RecordKill(null);
        logic.RecordFever();
        logic.AddCurrency(3);
        logic.RecordPlay();
        Assert.Equal(1, progress.progress);
        Assert.Equal(3, logic.GetTotalKills());

        Save.SetMissionForRegion(Regions.Id.EMPIRE, 7, 3);
        Boot.Click("HudPause");
        Boot.Click("Restart");
        RollUntil(() => State == UIController.State.InGame);
        // The GameLogic taken before the restart still feeds mission 7, so five currency gives a
        // progress of 5.
        logic.AddCurrency(5);
        Assert.Equal(5, Save.GetMissionProgressForRegion(Regions.Id.EMPIRE).progress);
        // Progress is set to 40 and is back at 0 after the restart, because this mission counts
        // each run on its own.
        Save.GetMissionProgressForRegion(Regions.Id.EMPIRE).progress = 40;
        Boot.Click("HudPause");
        Boot.Click("Restart");
        RollUntil(() => State == UIController.State.InGame);
        Assert.Equal(0, Save.GetMissionProgressForRegion(Regions.Id.EMPIRE).progress);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
