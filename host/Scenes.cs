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
        var root = Child(canvas, "EnterGameRoot").AddComponent<EnterGameRoot>();
        // Two clouds drift in from the sides and the foreman drops in from above (canvas units).
        root.mList_Clond.Add(Moving(root.gameObject, "Clond1", new Vector3(-900, 600), new Vector3(-300, 600)));
        root.mList_Clond.Add(Moving(root.gameObject, "Clond2", new Vector3(900, 350), new Vector3(300, 350)));
        UnityEngine.Object.Destroy(root.mBaogongtou.mTrans.gameObject);
        root.mBaogongtou = Moving(root.gameObject, "Baogongtou", new Vector3(0, 1200), new Vector3(0, -150));
    }

    static EnterGameRoot.ClondAttribute Moving(GameObject parent, string name, Vector3 start, Vector3 end)
    {
        var image = Child(parent, name).AddComponent<Image>();
        return new EnterGameRoot.ClondAttribute { mTrans = image.transform, StartPos = start, EndPos = end };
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
        // A car drives along the road in front of the building, in the lane beside the bus, its wheels turning.
        var car = new GameObject("Car");
        var body = Child(car, "CarBody");
        var wheels = new Transform[4];
        for (int i = 0; i < wheels.Length; i++) wheels[i] = Child(body, "Wheel" + (i + 1)).transform;
        var waypoints = new Transform[3];
        for (int i = 0; i < waypoints.Length; i++)
        {
            var point = Child(car, "Waypoint" + (i + 1));
            point.AddComponent<MeshRenderer>();
            point.transform.position = new Vector3(-24 + 24 * i, 0, -10);
            waypoints[i] = point.transform;
        }
        body.transform.position = waypoints[0].position;
        var move = car.AddComponent<CarAutoMove>();
        move.Waypoints = waypoints;
        move.CarWheels = wheels;
    }
}
