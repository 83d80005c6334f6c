// The host's part, which Unity plays for the game: it builds MainScene and the Resources prefabs from code (blank
// art), runs frames, and turns typed commands into touches, contacts and the die screen's button.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Reads one command per line from standard input until it ends, answers each with one line, and
// opens with the screen after the first frame. Host builds every prefab and hands it to Resources
// before MainScene loads. SceneManager.LoadScene then runs BuildMainScene, which fills the public
// fields that Run, Gap, Land and Screen use later to reach the scene. No physics runs, so gap and
// land report contacts during a frame's contact step: they place the ball by the next enabled ring
// below it and send the trigger or collision message themselves. Screen reads each figure back
// from the scene objects, so it shows whatever the game scripts have changed.
var host = new Host();
Console.WriteLine(host.Screen());
for (string line; (line = Console.ReadLine()) != null;)
    Console.WriteLine(host.Run(line));

public class Host
{
    const string Usage = "usage: frames N | swipe DX DY | release | gap | land safe|deadly | click | mesh STEP WIDTH | export";
    /// <summary>
    /// The same three Material objects go to every ring piece and to GameController, so both sides
    /// hold one instance per kind.
    /// </summary>
    readonly Material alive = new Material("alive"), die = new Material("die"), player = new Material("player");
    /// <summary>
    /// These stay null until BuildMainScene runs, and MeshObject stays null until the first mesh
    /// command.
    /// </summary>
    public GameObject Controller, Canvas, Ball, Camera, FirstPoint, TextObject, MeshObject;

    public Host()
    {
        // Distinct makes a name that is listed more than once get built only once. Resources.Add
        // takes each ring out of the scene, so the prefabs themselves are never started or
        // updated.
        foreach (var name in GameController.platformPrefabs.Distinct())
            Resources.Add(name, Ring(name));
        // An empty prefab. Screen counts its copies under the controller by the name that
        // Instantiate gives them, Tuya(Clone).
        Resources.Add("Tuya", new GameObject("Tuya"));
        Resources.Add("PlusPiontPrefab", Popup<PPController>("PlusPiontPrefab", new Vector3(-2, 425, 0), new Color(1, 0.75f, 0.03f, 1)));
        Resources.Add("LBQPrefab", Popup<LBQController>("LBQPrefab", new Vector3(280, 550, 0), new Color(0.21f, 0.85f, 0.14f, 1)));
        // LoadScene clears the scene roots before it runs BuildMainScene. The prefabs are not lost
        // because Resources.Add has already taken them out of the roots.
        SceneManager.AddScene("MainScene", BuildMainScene);
        SceneManager.LoadScene("MainScene");
        // This first frame sends Start to the scene's behaviours before any command is read.
        Engine.RunFrame();
    }

    /// <summary>A ring: its gap trigger on the root, and under the child with PA_Controller seven "xr" holders of
    /// one "po" piece each, 45° apart; the eighth sector is the gap. One piece in three is deadly.</summary>
    GameObject Ring(string name)
    {
        var ring = new GameObject(name);
        // This root trigger is the ring's gap: NextRing finds rings by this BoxCollider, and Gap
        // sends it as the collider the ball entered.
        ring.AddComponent<BoxCollider>().isTrigger = true;
        var pieces = Child(ring, "pa");
        pieces.AddComponent<PA_Controller>();
        // The holders turn to 0, 45, … 270 degrees, which leaves 315 with no piece.
        for (int i = 0; i < 7; i++)
        {
            var holder = Child(pieces, "xr" + i);
            holder.transform.localEulerAngles = new Vector3(0, 45 * i, 0);
            var piece = Child(holder, "po" + i);
            // The offset is local to the holder, so the holder's turn places each piece at its own
            // point on the circle.
            piece.transform.localPosition = new Vector3(0, 0, 0.35f);
            // i % 3 == 0 makes pieces 0, 3 and 6 deadly and the other four safe.
            piece.tag = i % 3 == 0 ? "Dplatform" : "Aplatform";
            piece.AddComponent<MeshRenderer>().material = i % 3 == 0 ? die : alive;
            piece.AddComponent<MeshCollider>();
            if (i == 0 && name.StartsWith("M_"))
            {
                var mover = holder.AddComponent<MovePlatformController>();
                mover.turnSpeed = 2;
                mover.turnAngles = 60;
            }
        }
        return ring;
    }

    /// <summary>
    /// The new() constraint is needed because AddComponent requires it.
    /// </summary>
    static GameObject Popup<T>(string name, Vector3 start, Color color) where T : MonoBehaviour, new()
    {
        var popup = new GameObject(name);
        // The RectTransform replaces the Transform, so its localPosition is the pop-up's start.
        // The root has no parent, so local and world positions are equal.
        popup.AddComponent<RectTransform>().localPosition = start;
        popup.AddComponent<T>();
        Label(popup, "Text", "").color = color;
        return popup;
    }

    void BuildMainScene()
    {
        var randomer = new GameObject("Randomer");
        Controller = new GameObject("GameController");
        Canvas = new GameObject("Canvas");
        // This is added before any child so that the labels hang under the RectTransform, which
        // stays the Canvas's transform.
        Canvas.AddComponent<RectTransform>();
        // Score must remain the first Text under Canvas, because Screen reads the score with
        // Canvas.GetComponentInChildren<Text>(), which returns the first Text in child order.
        Label(Canvas, "Score", "0");
        var ui = Canvas.AddComponent<UIController>();
        ui.screen = Child(Canvas, "DieScreen", true);
        ui.screen.SetActive(false);
        ui.bestP = Label(Canvas, "BestPoint", "").gameObject;
        ui.ObjPool = Controller.AddComponent<ObjectPool>();
        var game = Controller.AddComponent<GameController>();
        game.aliveColor = alive;
        game.dieColor = die;
        game.playerM = player;
        game.randomer = randomer.transform;
        game.UIctrl = ui;
        Controller.AddComponent<TouchTest>().Speed = 0.1f;

        var cylinder = new GameObject("Cylinder");
        cylinder.AddComponent<CylinderController>();
        Ball = new GameObject("Player");
        // The ball starts at -1.5, above the FirstPoint and TextObject triggers at -2.5.
        Ball.transform.position = new Vector3(0, -1.5f, 0);
        Ball.AddComponent<Rigidbody>();
        Ball.AddComponent<MeshCollider>();
        Child(Ball, "Model").AddComponent<Animator>();
        Child(Ball, "Splash").AddComponent<ParticleSystem>();
        Child(Ball, "Trail").AddComponent<TrailRenderer>();
        var playerController = Ball.AddComponent<PlayerController>();
        playerController.cylinder = cylinder;
        playerController.UIctrl = ui;
        playerController.GC = game;
        Camera = new GameObject("Main Camera");
        Camera.transform.position = new Vector3(0, 0.5f, -4);
        playerController.cameraContro = Camera.AddComponent<CameraController>();
        playerController.cameraContro.player = playerController;

        FirstPoint = Trigger("FirstPoint");
        FirstPoint.AddComponent<FstPContorrler>().UIctrl = ui;
        TextObject = Trigger("TextObject");
        TextObject.AddComponent<Rigidbody>();
        TextObject.AddComponent<TextObj>();
    }

    /// <summary>A scene trigger at the first ring's gap.</summary>
    static GameObject Trigger(string name)
    {
        var trigger = new GameObject(name);
        trigger.transform.position = new Vector3(0, -2.5f, 0);
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        return trigger;
    }

    static GameObject Child(GameObject parent, string name, bool ui = false)
    {
        var child = new GameObject(name);
        // The RectTransform has to come before SetParent. AddComponent swaps in a new transform
        // with no parent, so adding it afterwards would unlink the object from its parent while
        // the old Transform stayed in the parent's child list.
        if (ui)
            child.AddComponent<RectTransform>();
        // SetParent keeps the world pose, so a new child sits at the world origin wherever its
        // parent is.
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        var label = Child(parent, name, true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>Carries out one command and tells what the screen shows then, or how the commands go.</summary>
    public string Run(string line)
    {
        // Extra spaces are dropped. An empty line gives an empty command word, which falls through
        // to Usage.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            // frames 0 runs no frame and only reports the screen.
            case "frames" when words.Length == 2 && int.TryParse(words[1], out var count) && count >= 0:
                for (int i = 0; i < count; i++)
                    Engine.RunFrame();
                break;
            case "swipe" when words.Length == 3 && float.TryParse(words[1], out var dx) && float.TryParse(words[2], out var dy):
                // RunFrame clears the touches at its end, so a swipe lasts exactly one frame.
                Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx, dy) });
                Engine.RunFrame();
                break;
            case "release" when words.Length == 1:
                Input.SetTouches(new Touch { phase = TouchPhase.Ended });
                Engine.RunFrame();
                break;
            case "gap" when words.Length == 1:
                Gap();
                break;
            case "land" when words.Length == 2 && (words[1] == "safe" || words[1] == "deadly"):
                Land(words[1] == "safe" ? "Aplatform" : "Dplatform");
                break;
            case "click" when words.Length == 1:
                Controller.GetComponent<GameController>().Click();
                Engine.RunFrame();
                break;
            // mesh and export answer with their own line instead of the screen.
            case "mesh" when words.Length == 3 && int.TryParse(words[1], out var step) && int.TryParse(words[2], out var width) && step > 0 && width > 0:
                return BuildMesh(step, width);
            // If no mesh has been built first, export falls through to Usage.
            case "export" when words.Length == 1 && MeshObject != null:
                RunContextMenu(MeshObject.GetComponent<PlatformController>(), "MeshToFile");
                // The file name in this reply is built here from MeshObject's name, Ring, which
                // gives Platform_Ring.obj. It is not read back from MeshToFile.
                return $"wrote Platform_{MeshObject.name}.obj";
            default:
                return Usage;
        }
        return Screen();
    }

    /// <summary>The gap trigger of the next ring below the ball that is still enabled.</summary>
    BoxCollider NextRing()
    {
        // Only gap triggers are BoxColliders under the controller. GetComponentsInChildren skips
        // inactive objects, and the filter drops disabled gaps. With the ball at -1.5 and gaps at
        // -2.5 and -5, the gap at -2.5 is chosen. If no gap is below the ball, First throws.
        var height = Ball.transform.position.y;
        return Controller.GetComponentsInChildren<BoxCollider>().Where(gap => gap.enabled && gap.transform.position.y < height)
            .OrderByDescending(gap => gap.transform.position.y).First();
    }

    void Gap() => Engine.RunFrame(() =>
    {
        var ring = NextRing();
        var from = Ball.transform.position.y;
        // The ball is placed 0.2 below the gap, just past it, before the message is sent.
        Ball.transform.position = new Vector3(0, ring.transform.position.y - 0.2f, 0);
        Ball.SendMessage("OnTriggerEnter", ring);
        foreach (var trigger in new[] { FirstPoint, TextObject })
        {
            var height = trigger.transform.position.y;
            // A trigger fires when it lies below the old height and at or above the new one. The
            // new height is read after OnTriggerEnter, so any move the ball's script made is
            // counted. For example, from -1.5 to -2.7, FirstPoint at -2.5 fires.
            if (trigger.activeInHierarchy && height < from && height >= Ball.transform.position.y)
                trigger.SendMessage("OnTriggerEnter", Ball.GetComponent<Collider>());
        }
    });

    void Land(string tag) => Engine.RunFrame(() =>
    {
        var ring = NextRing();
        // First throws if the ring has no piece with that tag. In a ring built by Ring, deadly
        // gives piece 0 and safe gives piece 1.
        var piece = ring.GetComponentsInChildren<MeshCollider>().First(p => p.CompareTag(tag));
        Ball.transform.position = new Vector3(0, ring.transform.position.y + 0.1f, 0);
        // The contact point is the piece's world position, and the Collision's gameObject and
        // transform come from the piece's collider.
        Ball.SendMessage("OnCollisionEnter", new Collision(piece, new ContactPoint { point = piece.transform.position }));
    });

    string BuildMesh(int step, int width)
    {
        MeshObject = new GameObject("Ring");
        MeshObject.AddComponent<MeshFilter>();
        MeshObject.AddComponent<MeshRenderer>().material = alive;
        MeshObject.AddComponent<MeshCollider>();
        var tool = MeshObject.AddComponent<PlatformController>();
        tool.myAngleStep = step;
        tool.widthCount = width;
        // Runs the component's RestMesh context menu item right after its fields are set.
        RunContextMenu(tool, "RestMesh");
        var mesh = MeshObject.GetComponent<MeshFilter>().mesh;
        // Each triangle takes three indices, so the index count is divided by 3.
        return $"{mesh.vertices.Length} vertices, {mesh.triangles.Length / 3} triangles";
    }

    /// <summary>Runs a context menu item as the editor does: the method that carries its ContextMenu attribute.</summary>
    static void RunContextMenu(MonoBehaviour target, string item) =>
        target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .First(method => method.GetCustomAttribute<ContextMenuAttribute>()?.menuItem == item).Invoke(target, null);

    /// <summary>One line of what the screen shows.</summary>
    public string Screen()
    {
        var ui = Canvas.GetComponent<UIController>();
        var rings = Controller.GetComponentsInChildren<BoxCollider>();
        return $"score {Canvas.GetComponentInChildren<Text>().text} | best \"{ui.bestP.GetComponent<Text>().text}\" {Shows(ui.bestP)}"
            + $" | die screen {Shows(ui.screen)} | yaw {Controller.transform.eulerAngles.y:0.#} | ball {Ball.transform.position.y:0.##}"
            + $" | camera {Camera.transform.position.y:0.###} | rings {rings.Length}, lowest {Controller.GetComponent<GameController>().FindMinPos():0.##}"
            + $" | pop-ups {Canvas.GetComponentsInChildren<PPController>().Length + Canvas.GetComponentsInChildren<LBQController>().Length}"
            + $" | splashes {Controller.GetComponentsInChildren<Transform>().Count(t => t.name == "Tuya(Clone)")} | timeScale {Time.timeScale}";
    }

    /// <summary>
    /// This checks activeSelf, not activeInHierarchy, so an object counts as shown even when a
    /// parent is hidden.
    /// </summary>
    static string Shows(GameObject shown) => shown.activeSelf ? "shown" : "hidden";
}
