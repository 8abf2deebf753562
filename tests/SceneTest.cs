// Tests run the scenes that example/ builds, one at a time, since the engine is static.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected GameManager gm;
    protected PlayerController pc;

    protected SceneTest()
    {
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>Loads a scene and runs its first frame; the game with the tutorial already seen.</summary>
    protected void Load(string scene, bool tutorSeen = true)
    {
        if (tutorSeen)
            PlayerPrefs.SetInt("tutor", 1);
        Engine.Load(scene);
        Frames(1);
    }

    /// <summary>Runs frames, then finds the scene's managers again, since a frame may load a scene.</summary>
    protected void Frames(int n)
    {
        Engine.Run(n);
        gm = Object.FindObjectOfType<GameManager>();
        pc = gm?.GetComponent<PlayerController>();
    }

    /// <summary>Lands the fly on the ground there; (0, -5) is open ground.</summary>
    protected void LandAt(float x, float z)
    {
        Place(x, 0.15f, z);
        Frames(1);
        Click("Land");
    }

    protected static void Click(string button) => Assert.True(Scenes.Click(button), button);

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static bool Shows(string name) => GameObject.Find(name) != null;

    protected Vector3 FlyAt => pc.player.transform.position;

    protected void Place(float x, float y, float z) => pc.player.transform.position = new Vector3(x, y, z);

    /// <summary>Leaves only the given food (1 burger, 2 egg) in that slot.</summary>
    protected Transform Serve(int slot, int food)
    {
        Transform s = pc.allFoods.GetChild(slot);
        s.GetChild(1).gameObject.SetActive(food == 1);
        s.GetChild(2).gameObject.SetActive(food == 2);
        return s.GetChild(food);
    }
}
