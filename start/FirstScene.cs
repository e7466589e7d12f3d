// The objects of the game's first scene, as the scene would hold them (the start and the boot test
// make them).
using UnityEngine;

public static class FirstScene
{
    /// <summary>
    /// GameManager with AutoStart on, and the objects the code finds rather than creates. Scenes are
    /// not written (loading one gives an empty scene), so the objects every scene of the game holds
    /// (the cameras and the managers placed in scenes) are made once here and kept across loads.
    /// </summary>
    public static void Create()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // MainMenuPanel plays the menu's "盖子…" states on it.
        camera.AddComponent<Animator>();
        var uiCamera = new GameObject("UICamera");
        uiCamera.AddComponent<Camera>();
        // AudioMgr's Awake registers the music event the menu raises; AchievementMgr is reached by no
        // code, so it runs only when placed; SettingMgr sets its Instance in Awake.
        var audio = new GameObject("AudioMgr");
        audio.AddComponent<AudioMgr>();
        var achievements = new GameObject("AchievementMgr");
        achievements.AddComponent<AchievementMgr>();
        new GameObject("SettingMgr").AddComponent<SettingMgr>();
        foreach (GameObject kept in new[] { camera, uiCamera, audio, achievements })
            UnityEngine.Object.DontDestroyOnLoad(kept);
        new GameObject("GameManager").AddComponent<GameManager>().AutoStart = true;
    }
}
