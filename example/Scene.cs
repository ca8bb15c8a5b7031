// The host's part: the game's scene, built in code from what the scripts read (the scene itself is an
// engine asset that can't be had). The camera looks along +x: world z (growing to the left) and y make
// the screen. The main menu is seen around (y 30, z 55), the difficulty menu around (y 60, z 55) and
// the grid around (y -4.5, z -5.5); what the scripts hide they move out of those views.
using System.Linq;
using UnityEngine;

public static class Scene
{
    /// <summary>Game time of one frame.</summary>
    public const float Step = 0.02f;

    /// <summary>
    /// Only the name matters: nothing is drawn, and Program.Show prints texture names.
    /// </summary>
    static Texture2D Texture(string name) => new Texture2D(1, 1) { name = name };

    /// <summary>
    /// Textures("black", 10) gives black[0] to black[9], the form from which Program.Show reads
    /// cell digits and colours.
    /// </summary>
    static Texture2D[] Textures(string field, int count) =>
        Enumerable.Range(0, count).Select(i => Texture(field + "[" + i + "]")).ToArray();

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to it. size scales y and
    /// z, the screen's two axes, so it sets how much of the screen a collider covers, while the x
    /// scale stays 1.
    /// </summary>
    static Transform Make(string name, Transform parent, float x, float y, float z, float size = 1)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localScale = new Vector3(1, size, size);
        return go.transform;
    }

    /// <summary>
    /// Every material is new and only the first gets the texture, so a second one (on diceBlank and
    /// numSelect) starts without one. An object with no texture and no text is left out of
    /// Program.Show's lines.
    /// </summary>
    static Transform Art(Transform target, Texture2D texture = null, int materials = 1)
    {
        Renderer renderer = target.gameObject.AddComponent<Renderer>();
        renderer.materials = Enumerable.Range(0, materials).Select(i => new Material()).ToArray();
        renderer.material.mainTexture = texture;
        return target;
    }

    static Transform Tappable(Transform target, string tag = "Untagged")
    {
        target.gameObject.AddComponent<Collider>();
        target.tag = tag;
        return target;
    }

    static Transform Text(string name, Transform parent, float x, float y, float z)
    {
        Transform text = Make(name, parent, x, y, z, 0.5f);
        text.gameObject.AddComponent<TextMesh>();
        return text;
    }

    /// <summary>Builds the scene and returns zeGame, the object that holds the game's main scripts.</summary>
    public static GameObject Build()
    {
        // Camera and the clips that move it between the three views.
        Transform camControl = Make("camControl", null, 0, 30, 55);
        // camControl has no parent, so each clip is a world position that it reaches in one second
        // (50 frames): avance reaches the difficulty menu, recule the main menu and recule2 the
        // grid.
        Animation clips = camControl.gameObject.AddComponent<Animation>();
        clips.clips["avance"] = new Vector3(0, 60, 55);
        clips.clips["recule"] = new Vector3(0, 30, 55);
        clips.clips["recule2"] = new Vector3(0, -4.5f, -5.5f);
        // The camera is 57 ahead of camControl in x, so anything at x 57 or less is behind it and
        // never on screen, which hides the objects left at x 0. At 1920x1080 the view is about
        // 28.9 by 51.3 units (height 2 * 25 * tan 30°), so the main menu view shows y 15.6 to 44.4
        // and z 29.3 to 80.7.
        Transform zeCamera = Make("zeCamera", camControl, 57, 0, 0);
        zeCamera.tag = "MainCamera";
        zeCamera.gameObject.AddComponent<Camera>();
        zeCamera.gameObject.AddComponent<AdsController>();
        Light menuLight = Make("menuLight", null, 50, 30, 55).gameObject.AddComponent<Light>();
        menuLight.intensity = 0.68f;

        // Main menu: button art (faded by ButtonAppear) with the colliders over it in mMenuColContr.
        string[] mainNames = { "", "MenuHasa", "MenuEntr", "MenuQuit", "MenuCred" };
        // This parent sits at the origin, so its children's local positions are world positions.
        Transform mMenuColContr = Make("mMenuColContr", null, 0, 0, 0);
        Transform[] menuBoutons = new Transform[5];
        for (int i = 0; i < 5; i++) {
            // Button 0 is at y 34.5 and gets no collider, since its name is empty; buttons 1 to 4
            // are at y 32, 30, 28 and 26.
            float y = i == 0 ? 34.5f : 34 - 2 * i;
            // The art is at x 70 and its collider one unit nearer the camera at x 69, with the
            // same y and z. Both share a screen place, so Show lists the art as on the collider.
            menuBoutons[i] = Art(Make("menuBouton" + i, null, 70, y, 55, 1.5f));
            menuBoutons[i].gameObject.AddComponent<ButtonAppear>();
            if (i > 0) Tappable(Make(mainNames[i], mMenuColContr, 69, y, 55, 1.5f), i == 3 ? "igMenuBase" : "Untagged");
        }
        Transform creditsCont = Art(Make("creditsCont", null, 68, 30, 70, 4));
        Tappable(Make("credits_collider", creditsCont, 0, 0, 0, 4));

        // Difficulty menu: buttons 0-5 in mP1ColContr, Avancer (6) and Retour (7) in m1RColContr, scores in menuPart2.
        string[] diffNames = { "Debu", "Facile", "Norm", "Diff", "Comp", "menuDiffTitre" };
        // At z 600 both sets start far outside every view; Debu, for one, is at world z 659.
        Transform mP1ColContr = Make("mP1ColContr", null, 0, 0, 600);
        Transform m1RColContr = Make("m1RColContr", null, 0, 0, 600);
        Transform[] menu1Boutons = new Transform[8];
        for (int i = 0; i < 6; i++) {
            // Buttons 0 to 4 step down by 1.6, from y 64 to y 57.6; button 5, the title, sits
            // above them at 65.8 and is not tappable.
            menu1Boutons[i] = Art(Make(diffNames[i], mP1ColContr, 70, i == 5 ? 65.8f : 64 - 1.6f * i, 59, 1.2f));
            if (i < 5) Tappable(menu1Boutons[i], "igMenu1S");
        }
        // Art and collider are on the same object, so Show casts no ray for these two.
        menu1Boutons[6] = Tappable(Art(Make("Avancer", m1RColContr, 70, 55.5f, 90)));
        menu1Boutons[7] = Tappable(Art(Make("Retour", m1RColContr, 70, 55.5f, 62)));
        foreach (Transform menuBouton in menu1Boutons) menuBouton.gameObject.AddComponent<ButtonAppear>();
        Transform menuPart1 = Make("menuPart1", null, 0, 0, -60), menuPart3 = Make("menuPart3", null, 0, 0, -60);
        Transform menuPart2 = Make("menuPart2", null, 0, 0, -60);
        // menuPart2 is at z -60, so the twelve score texts sit at world z 50, from y 64.5 down to
        // 54.6 in steps of 0.9.
        Transform[] sTextTrans1 = Enumerable.Range(0, 12).Select(k => Text("score" + k, menuPart2, 70, 64.5f - 0.9f * k, 110)).ToArray();

        // Grid view: templates, reserve, buttons, chrono, errors, background.
        Transform diceBlank = Tappable(Art(Make("diceBlank", null, 0, 0, 0), Texture("diceBlank"), 2));
        Engine.MakePrefab(diceBlank.gameObject);
        Transform helperBlock = Art(Make("helperBlock", null, 0, 0, 0, 0.6f), Texture("helperBlock"));
        Engine.MakePrefab(helperBlock.gameObject);
        Transform cadreRef = Make("cadreRef", null, 70, 0, 0);
        Transform selector = Art(Make("selector", null, 69.5f, 4, -4), Texture("selector"));
        // The buttons form two columns: i / 2 moves y down by 1.5 and i % 2 moves z by -1.1. So
        // numSelect0 is at (y -0.5, z -10), numSelect1 at (-0.5, -11.1) and numSelect9 at (-6.5,
        // -11.1).
        Transform[] numSelect = Enumerable.Range(0, 10)
            .Select(i => Tappable(Art(Make("numSelect" + i, null, 70, -0.5f - 1.5f * (i / 2), -10 - 1.1f * (i % 2)), null, 2), "reserve")).ToArray();
        Transform bouton = Tappable(Art(Make("boutonNotes", null, 70, 0, -13)), "bNotes");
        Transform modeController = Make("modeController", null, 0, 0, 0);
        Transform modeSViewer = Art(Make("modeSViewer", modeController, 70, 0, 2.5f));
        Transform IGQuitControl = Make("IGQuitControl", null, 0, 0, 0);
        // This object shares its name with the main menu's MenuQuit; Program's tap tells the two
        // apart by which one is on screen.
        Transform[] inGameBoutons = { Tappable(Art(Make("MenuQuit", IGQuitControl, 70, -9.6f, 3, 0.8f))) };
        // MenuHelp ends up at world y -9.6 and z -18.4: its local place plus this parent's.
        Transform boutonHelpControl = Make("boutonHelpControl", null, 0, 6.2f, -20);
        Tappable(Art(Make("MenuHelp", boutonHelpControl, 70, -15.8f, 1.6f, 0.8f), Texture("MenuHelp")));
        // At z -600 the beginner help starts out of view; its collider is 0.5 nearer the camera
        // than bHelpFond.
        Transform bHelpTransform = Make("bHelpTransform", null, 77.5f, 0, -600);
        Transform bHelpFond = Art(Make("bHelpFond", bHelpTransform, 0, -5.5f, -13.5f));
        Tappable(Make("beginnerHelpCollider", bHelpTransform, -0.5f, -5.5f, -13.5f, 0.8f));
        Transform chronoControl = Make("chronoControl", null, 0, 0, 0);
        Transform chrono = Text("chrono", chronoControl, 70, -2, -13);
        // The error texts sit at world z -73 and -74.5, right of the grid view, which spans z of
        // about -31 to 20 at 1920x1080.
        Transform errorController = Make("errorController", null, 0, 0, -60);
        Transform errorText = Text("errorText", errorController, 70, -3.5f, -13);
        Transform nbError = Text("nbError", errorController, 70, -3.5f, -14.5f);
        // At x 75 the background is five units behind the grid's buttons.
        Transform bgTransf = Art(Make("bgTransf", null, 75, -4.5f, -5.5f, 12));

        // In-game panels: pause, name and end, in generalController; their buttons in a column right of the reserve.
        Transform generalController = Make("generalController", null, 70, 0, 60);
        Transform pauseController = Make("pauseController", generalController, 0, 0, 20);
        Transform pauseFond = Art(Make("pauseFond", pauseController, 0.5f, -4, -4, 6));
        // The pause, name and end panels put their buttons in the same slots, at y -6.8, -8 and
        // -9.2 and local z -12.6.
        Tappable(Make("_con5", pauseController, 0, -6.8f, -12.6f, 0.8f), "igPause");
        Tappable(Make("_qui4", pauseController, 0, -8, -12.6f, 0.8f), "igPause");
        Transform pseudoController = Make("pseudoController", generalController, 0, 0, 20);
        Transform objectPseudo = Art(Make("objectPseudo", pseudoController, 0.5f, -4, -4, 6));
        Transform pTextTrans = Text("pTextTrans", pseudoController, 0, -3, -4);
        Tappable(Make("pseudo_collider", pseudoController, 0, -6.8f, -12.6f, 0.8f));
        Tappable(Make("notNow_collider", pseudoController, 0, -8, -12.6f, 0.8f));
        Transform okController = Make("okController", pseudoController, 0, 0, 20);
        Tappable(Art(Make("ok_collider", okController, 0, -9.2f, -12.6f, 0.8f), Texture("okSign")));
        Transform finController = Make("finController", generalController, 0, 0, 20);
        Transform objectFin = Art(Make("objectFin", finController, 0.5f, -4, -4, 6));
        Transform[] sTextTrans2 = Enumerable.Range(0, 5).Select(k => Text("finText" + k, finController, 0, -1.5f - k, -4)).ToArray();
        Transform finColliControl1 = Make("finColliControl1", finController, 0, 0, 20);
        Transform finColliControl2 = Make("finColliControl2", finController, 0, 0, 20);
        Tappable(Make("backToMenu", finColliControl1, 0, -6.8f, -12.6f, 0.8f));
        Tappable(Make("nextGrid", finColliControl1, 0, -8, -12.6f, 0.8f));
        Tappable(Make("retryCo", finColliControl1, 0, -9.2f, -12.6f, 0.8f));
        Tappable(Make("fin2Back", finColliControl2, 0, -6.8f, -12.6f, 0.8f));
        Tappable(Make("fin2Cont", finColliControl2, 0, -8, -12.6f, 0.8f));

        // The scripts, with the fields that the Inspector would fill.
        GameObject zeGame = new GameObject("zeGame");
        // zeGame is already in the scene, so each AddComponent runs that script's Awake at once,
        // before the fields below are set; Start waits for the first frame, after Build returns.
        game g = zeGame.AddComponent<game>();
        select s = zeGame.AddComponent<select>();
        zeGame.AddComponent<Generator>();
        S_interface ui = zeGame.AddComponent<S_interface>();
        database db = zeGame.AddComponent<database>();
        boutonNotes notes = zeGame.AddComponent<boutonNotes>();
        zeGame.AddComponent<dissapear>().zeSelector = selector;
        chronometer chronometer = chrono.gameObject.AddComponent<chronometer>();
        chronometer.chrono = chrono;

        g.menuBG = Texture("menuBG");
        // There are five textures each, as many as menuBoutons; menuDiff1 and menuDiff2 hold
        // eight, as many as menu1Boutons.
        g.menuMain1 = Textures("menuMain1", 5);
        g.menuMain2 = Textures("menuMain2", 5);
        g.frenchReserve = Textures("frenchReserve", 18);
        g.englishReserve = Textures("englishReserve", 18);
        g.inGame1 = Textures("inGame1", 1);
        g.inGame2 = Textures("inGame2", 1);
        g.menuDiff1 = Textures("menuDiff1", 8);
        g.menuDiff2 = Textures("menuDiff2", 8);
        g.creditsCont = creditsCont;
        g.camControl = camControl;
        g.menuBoutons = menuBoutons;
        g.menu1Boutons = menu1Boutons;
        g.inGameBoutons = inGameBoutons;
        g.difficulties = new[] { 30, 36, 42, 48, 54 };
        g.bHelpTransform = bHelpTransform;
        g.bHelpFond = bHelpFond;
        g.chrono = chrono;
        g.chronoControl = chronoControl;
        g.modeSViewer = modeSViewer;
        g.zeGame = zeGame;
        g.menuLight = menuLight;
        g.selector = selector;
        g.mMenuColContr = mMenuColContr;
        g.mP1ColContr = mP1ColContr;
        g.m1RColContr = m1RColContr;
        g.boutonHelpControl = boutonHelpControl;
        g.zeCamera = zeCamera;

        s.cadreRef = cadreRef;
        s.selector = selector;
        s.numSelect = numSelect;
        s.diceBlank = diceBlank;
        // The @ lets the keyword base serve as the field name.
        s.@base = Textures("base", 81);
        // Each colour has indexes 0 to 9, and Program.Show prints index 0 as an empty cell.
        s.black = Textures("black", 10);
        s.blue = Textures("blue", 10);
        s.red = Textures("red", 10);
        s.grey = Textures("grey", 10);
        s.eraserTex = Texture("eraserTex");
        s.modeSViewer = modeSViewer;
        s.modeTexture = Textures("modeTexture", 2);
        s.helperBlock = helperBlock;
        s.chrono = chrono;
        s.zeGame = zeGame;

        ui.pseudoController = pseudoController;
        ui.pauseController = pauseController;
        ui.finController = finController;
        ui.okController = okController;
        ui.generalController = generalController;
        ui.errorController = errorController;
        ui.errorText = errorText;
        ui.nbError = nbError;
        ui.objectFin = objectFin;
        ui.objectPseudo = objectPseudo;
        ui.englishReserve = Textures("S_interface.englishReserve", 6);
        ui.frenchReserve = Textures("S_interface.frenchReserve", 6);
        ui.finColliControl1 = finColliControl1;
        ui.finColliControl2 = finColliControl2;
        ui.pauseFond = pauseFond;
        ui.menuPart1 = menuPart1;
        ui.menuPart2 = menuPart2;
        ui.menuPart3 = menuPart3;
        ui.bgTransf = bgTransf;
        ui.bgList = Textures("bgList", 3);
        ui.IGQuitControl = IGQuitControl;
        ui.modeController = modeController;

        db.zeGame = zeGame;
        db.sTextTrans1 = sTextTrans1;
        db.sTextTrans2 = sTextTrans2;
        db.pTextTrans = pTextTrans;

        notes.boutonOn = Texture("boutonOn");
        notes.boutonOff = Texture("boutonOff");
        notes.bouton = bouton;
        return zeGame;
    }
}
