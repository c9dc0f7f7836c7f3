/*
 * Draws the level editor's on-screen controls with Unity's immediate-mode GUI: a draggable tile
 * toolbar, a draggable level window and an optional alert box. Awake sizes and places the windows
 * from the icon count. OnGUI then redraws them on every GUI pass and clamps them so they stay on
 * screen. The chosen tile and the level-size text live in static fields, so other scripts can read
 * whichTile, or set alert and alertString to raise a message that the OK button or the Return key
 * clears. The level window's buttons reload scene 0, or call LoadData and SaveData on the scene's
 * LevelEditor.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EditorGUI : UnityEngine.MonoBehaviour
{
    public UnityEngine.Texture[] icons;

    public int iconSize;

    public int inset;

    public int addHeight;

    public int levelWindowWidth;

    public UnityEngine.GUISkin toolbarSkin;

    /// <summary>
    /// These static rectangles are rewritten on each GUI pass with the dragged position, so window
    /// positions persist between frames.
    /// </summary>
    public static UnityEngine.Rect iconZone;

    public static UnityEngine.Rect levelZone;

    public static UnityEngine.Rect alertZone;

    /// <summary>
    /// Index of the icon selected in the toolbar; Awake resets it to the first icon.
    /// </summary>
    public static int whichTile;

    private int iconNum;

    private int toolbarWidth;

    public static string alertString;

    public static string levelSizeWString;

    public static string levelSizeLString;

    public static bool alert = false;

    public EditorGUI()
    {
        this.iconSize = 90;
        this.inset = 10;
        this.addHeight = 40;
        this.levelWindowWidth = 110;
    }

    public virtual void Awake()
    {
        EditorGUI.whichTile = 0;
        this.iconNum = this.icons.Length;
        // The toolbar is one icon slot per texture plus 20 pixels wide; for example, 4 icons at
        // size 90 give 380.
        this.toolbarWidth = this.iconSize * this.iconNum + 20;
        // Both windows sit on the bottom edge. Their height is iconSize + addHeight (130 with the
        // defaults), and their top is that height plus inset above the screen bottom.
        EditorGUI.iconZone = new UnityEngine.Rect(this.inset, Screen.height - this.iconSize - (this.inset + this.addHeight), this.toolbarWidth, this.iconSize + this.addHeight);
        // The level window starts one inset to the right of the toolbar, at x = 2 * inset +
        // toolbarWidth.
        EditorGUI.levelZone = new UnityEngine.Rect(this.inset * 2 + this.toolbarWidth, Screen.height - this.iconSize - (this.inset + this.addHeight), this.levelWindowWidth, this.iconSize + this.addHeight);
        EditorGUI.alertZone = new UnityEngine.Rect(Screen.width / 2 - 100, Screen.height / 2 - 25, 200, 50);
    }

    public virtual void OnGUI()
    {
        UnityEngine.GUI.skin = this.toolbarSkin;
        // GUILayout.Window returns the rectangle after any drag, so the result is stored back
        // before clamping.
        EditorGUI.iconZone = UnityEngine.GUILayout.Window(0, EditorGUI.iconZone, new UnityEngine.GUI.WindowFunction(id => this.ToolbarWindow()), "Tiles");
        EditorGUI.levelZone = UnityEngine.GUILayout.Window(1, EditorGUI.levelZone, new UnityEngine.GUI.WindowFunction(id => this.LevelWindow()), "Level");
        // The limit passed is the largest x that keeps the window's width plus one inset inside
        // the screen.
        EditorGUI.iconZone = this.ClampRect(EditorGUI.iconZone, Screen.width - (this.toolbarWidth + this.inset));
        EditorGUI.levelZone = this.ClampRect(EditorGUI.levelZone, Screen.width - (this.levelWindowWidth + this.inset * 2));
        if (EditorGUI.alert)
            UnityEngine.GUI.Window(2, EditorGUI.alertZone, new UnityEngine.GUI.WindowFunction(id => this.AlertWindow()), EditorGUI.alertString);
    }

    public virtual void Update()
    {
        // Return is the keyboard alternative to the alert's OK button.
        if (EditorGUI.alert && UnityEngine.Input.GetKeyDown("return"))
            EditorGUI.alert = false;
    }

    public virtual void SetSize()
    {
        int x;
        int z;
        try
        {
            x = UnityBuiltins.parseInt(EditorGUI.levelSizeWString);
            z = UnityBuiltins.parseInt(EditorGUI.levelSizeLString);
            // An unchanged size counts as bad data, so Set size only reloads when the values
            // differ; the two-character text fields match the 99 limit.
            if (x < 2 || x > 99 || z < 2 || z > 99 || x == LevelEditor.setSizeW && z == LevelEditor.setSizeL)
                throw new Exception("Bad data");
        }
        catch (Exception)
        {
            // Any exception in the try block, whether from parsing or from the throw above, lands
            // here. It restores the fields to the current size and leaves the level as it is.
            EditorGUI.levelSizeWString = LevelEditor.setSizeW.ToString();
            EditorGUI.levelSizeLString = LevelEditor.setSizeL.ToString();
            return;
        }
        LevelEditor.setSizeW = x;
        LevelEditor.setSizeL = z;
        // Reloading scene 0 rebuilds the level with the new static size values.
        UnityEngine.Application.LoadLevel(0);
    }

    public virtual void ToolbarWindow()
    {
        UnityEngine.GUILayout.Space(6);
        EditorGUI.whichTile = UnityEngine.GUILayout.Toolbar(EditorGUI.whichTile, this.icons, UnityEngine.GUILayout.Width(this.iconSize * this.iconNum), UnityEngine.GUILayout.Height(this.iconSize));
        // Only the top 20 pixels, the title bar, act as a drag handle; the large width simply
        // spans the whole window.
        UnityEngine.GUI.DragWindow(new UnityEngine.Rect(0, 0, 10000, 20));
    }

    public virtual void LevelWindow()
    {
        UnityEngine.GUILayout.Space(6);
        if (UnityEngine.GUILayout.Button("Clear"))
            UnityEngine.Application.LoadLevel(0);
        UnityEngine.GUILayout.BeginHorizontal();
        EditorGUI.levelSizeWString = UnityEngine.GUILayout.TextField(EditorGUI.levelSizeWString, 2, UnityEngine.GUILayout.Width(22));
        UnityEngine.GUILayout.Label("x");
        EditorGUI.levelSizeLString = UnityEngine.GUILayout.TextField(EditorGUI.levelSizeLString, 2, UnityEngine.GUILayout.Width(22));
        if (UnityEngine.GUILayout.Button("Set size"))
            this.SetSize();
        UnityEngine.GUILayout.EndHorizontal();
        object levelEditor;
        if (UnityEngine.GUILayout.Button("Load"))
        {
            levelEditor = UnityEngine.Object.FindObjectOfType(typeof(LevelEditor));
            // LoadData and SaveData are called by name through the runtime, so renaming them on
            // LevelEditor breaks these buttons without a compile error.
            UnityRuntimeServices.Invoke(levelEditor, "LoadData", new object[] {}, typeof(UnityEngine.MonoBehaviour));
        }
        if (UnityEngine.GUILayout.Button("Save"))
        {
            levelEditor = UnityEngine.Object.FindObjectOfType(typeof(LevelEditor));
            UnityRuntimeServices.Invoke(levelEditor, "SaveData", new object[] {}, typeof(UnityEngine.MonoBehaviour));
        }
        UnityEngine.GUI.DragWindow(new UnityEngine.Rect(0, 0, 10000, 20));
    }

    public virtual void AlertWindow()
    {
        // The 40-pixel button is centered; with the 200-wide alert, x = 100 - 20 = 80.
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(EditorGUI.alertZone.width / 2 - 20, 23, 40, 20), "OK"))
            EditorGUI.alert = false;
    }

    public virtual UnityEngine.Rect ClampRect(UnityEngine.Rect r, int width)
    {
        r.x = UnityEngine.Mathf.Clamp(r.x, this.inset, width);
        // The upper limit on y reserves iconSize + 35 pixels plus an inset at the bottom,
        // whichever window is being clamped.
        r.y = UnityEngine.Mathf.Clamp(r.y, this.inset, Screen.height - (this.iconSize + 35 + this.inset));
        return r;
    }

    public virtual void Main()
    {
    }
}
