// The scene builders: each makes the root objects that scene would hold in Unity, and the references the
// scene holds. Game logic stays in src/.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.Register("EnterGameRoot", EnterGameRoot);
        SceneManager.Register("LoadingScense", LoadingScense);
        SceneManager.Register("CleanScense", () => new GameObject("ResClean").AddComponent<ResClean>());
        SceneManager.Register("BuildToolScene", BuildToolScene);
        for (int level = 1; level <= 25; level++)
        {
            SceneManager.Register("Level" + level, Level);
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static void EnterGameRoot()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        Child(canvas, "EnterGameRoot").AddComponent<EnterGameRoot>();
    }

    static void LoadingScense()
    {
        var gameSwitch = new GameObject("GameSwitch");
        gameSwitch.SetActive(false);
        gameSwitch.AddComponent<GameSwitch>().IsTestModel = Environment.GetEnvironmentVariable("GAME_TEST_MODEL") != "false";
        gameSwitch.SetActive(true);

        var uiCanvas = new GameObject("UICanvas");
        uiCanvas.AddComponent<Canvas>();
        var canvas = Child(uiCanvas, "Canvas");
        canvas.AddComponent<Canvas>().worldCamera = Child(uiCanvas, "UICamera").AddComponent<Camera>();
        Child(canvas, "Image").AddComponent<Image>();
        Child(uiCanvas, "AirbubbleCanvas").AddComponent<Canvas>();
        Child(uiCanvas, "TalkCanvas").AddComponent<Canvas>();
        uiCanvas.AddComponent<MainCanvas>();

        foreach (var name in new[] { "pool", "DynamicCanvas", "EffectPools" })
        {
            var pool = Child(uiCanvas, name);
            pool.AddComponent<PathologicalGames.SpawnPool>();
            if (name == "DynamicCanvas") pool.AddComponent<DynamicCanvas>();
        }
        new GameObject("GameRoot").AddComponent<GameRoot>();
    }

    static void BuildToolScene()
    {
        // One stage per forge level (lockNum 1-3), each with the MODE point its smith model goes under.
        var scene = new GameObject("BuildScene");
        for (int i = 1; i <= 3; i++) Child(Child(scene, "Stage" + i), "MODE");
        scene.AddComponent<BuildScene>();
    }

    static void Level()
    {
        var cameraRoot = new GameObject("CameraRoot");
        var camera = Child(cameraRoot, "Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera looks at the house (the origin) from a distance within the level's camera bounds.
        camera.transform.position = new Vector3(0, 20, -80);
        camera.SetActive(false);
        camera.AddComponent<CameraManager>().target = new GameObject("CameraTarget").transform;
        camera.SetActive(true);
        new GameObject("Directional Light").AddComponent<Light>();
        new GameObject("BrickPilePoint1");
        var drop = new GameObject("GamePropDropPoint");
        drop.AddComponent<MeshRenderer>();
        drop.AddComponent<GamePropDropPoint>().PrefabsInfos = new[] { new GamePropDropPoint.PrefabsInfo { Prefab = Resources.Load<GameObject>("MapModule/GamePropBox") } };
        // A decoration of the level: shown when the build reaches its progress value.
        var ornament = new GameObject("MapSchduelListen");
        ornament.SetActive(false);
        var info = ornament.AddComponent<MapSchduelListen>().MUIShowInfo;
        info.SchduleValue = 60;
        info.UISprite = Resources.Load<Sprite>("MapModule/Ornament");
        info.OrnamentName = "花坛";
        Child(ornament, "Ornament");
        ornament.SetActive(true);
    }
}
