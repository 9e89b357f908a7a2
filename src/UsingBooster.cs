/*
 * Runs an in-play board editor: OnGUI draws buttons and radio-style toggle groups that set the
 * edit_ flags and ControlAssistant.main.useBooster, and Update acts on those flags at each left
 * click through FieldAssistant.main. Booster mode clears a chip or slot or swaps a chip for a
 * fire, crystal or book bomb; the wand gathers up to MAX_WAND objects by click and drag and clears
 * them one by one on release when exactly that many are held. Enemy mode swaps a chip for a
 * spider, frog or penguin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UsingBooster : MonoBehaviour {

    /// <summary>
    /// Exact number of objects the wand must gather: picking stops at this count and the release
    /// clears only when the count equals it, so with 8 a drag over seven slots clears nothing.
    /// </summary>
    public const int MAX_WAND = 8;
    RaycastHit2D hit;
    Camera controlCamera;
    public GUISkin skin;

    /// <summary>
    /// Booster tool flags, kept to at most one true by InspectorGUIBooster and all set false by
    /// OnGUI when enemy mode is picked.
    /// </summary>
    [HideInInspector]
    public bool edit_MagicBroom;

    [HideInInspector]
    public bool edit_FreeMove;

    [HideInInspector]
    public bool edit_MagicWand;

    [HideInInspector]
    public bool edit_WizardSpell;

    [HideInInspector]
    public bool edit_MagicCombo;

    [HideInInspector]
    public bool edit_FireBall;

    [HideInInspector]
    public bool edit_CrystalBall;

    [HideInInspector]
    public bool edit_MagicBook;

    [HideInInspector]
    public bool edit_MagicBat;

    [HideInInspector]
    public bool edit_Hourglass;

    [HideInInspector]
    public bool edit_Booster;

    /// <summary>
    /// Enemy flags; InspectorGUIEnemy derives Spider's drawn state from Frog and Penguine, so
    /// Spider is on whenever neither of those is.
    /// </summary>
    [HideInInspector]
    public bool edit_Spider = true;

    [HideInInspector]
    public bool edit_Frog;

    [HideInInspector]
    public bool edit_Penguine;

    [HideInInspector]
    public bool edit_Enemy;

    /// <summary>
    /// None starts true, so the mode group settles on None at the first OnGUI call and useBooster
    /// stays false until another mode is picked; with it false, Booster would be drawn on instead.
    /// </summary>
    [HideInInspector]
    public bool edit_None = true;    

    static public int Editor = 0;

    /// <summary>
    /// Keyed by GameObject name, so two objects sharing a name count as one; objectNames holds the
    /// same keys in pick order, which ClearChipByWand follows and ClearObjectSeleced uses to reset
    /// tints.
    /// </summary>
    private Dictionary<string, GameObject> objectSelected;
    private List<string> objectNames;
    private Transform m_lastSelected;
    /// <summary>
    /// Set when a press starts with the wand on and reset on every release; the release clears only
    /// while it is set.
    /// </summary>
    private bool m_selected;
    /// <summary>
    /// Position of the last object picked; the drag branch skips a hit here so a still cursor does
    /// not call AddChip every frame.
    /// </summary>
    private Vector3 m_lastPoint = Vector3.zero;
    private int width;
    private int height;

    /// <summary>
    /// Hidden by Initialize and shown again by Exit Edit.
    /// </summary>
    public GameObject Canvas;

    void Awake()
    {
        objectSelected = new Dictionary<string, GameObject>();
        objectNames = new List<string>();
        m_lastSelected = null;

        controlCamera = Camera.main;

        Editor = 1;
    }

    void Start() 
    {
    }

    void Update()
    {
        // Nothing happens unless an edit mode has set useBooster; OnGUI sets it true for booster
        // or enemy mode and false for None or Exit Edit.
        if (!ControlAssistant.main.useBooster)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            // Each new press drops the previous selection and turns its red objects back to white,
            // so a wand pick always starts empty; a running ClearChipByWand already holds its own
            // collections.
            ClearObjectSeleced();

            // The ray origin is the mouse point in world space; a 2D raycast with a zero direction
            // then acts as a point test for the collider under the cursor.
            Vector2 vMouse = controlCamera.ScreenPointToRay(Input.mousePosition).origin;
            hit = Physics2D.Raycast(vMouse, Vector2.zero);
            if (!hit.transform)
                return;

            Debug.Log(hit.transform.name);

            Chip chip = hit.transform.GetComponent<Chip>();

            Vector2 pos = Input.mousePosition;


            // Booster branches act on the object under the cursor; normally only one fires, since
            // InspectorGUIBooster keeps at most one tool flag on.
            if (edit_Booster)
            {
                if (edit_MagicBroom)
                {
                    // Clicking a chip clears it through DeleteChip; a hit without a Chip but with
                    // a Slot goes through DeleteSlot with the slot's coordinates.
                    if (chip)
                    {
                        ClearChipByBroom(chip);

                    }

                    else
                    {
                        Slot slot = hit.transform.GetComponent<Slot>();
                        if (slot)
                        {
                            ClearSlotByBroom(slot);
                        }
                    }
                }

                if (edit_MagicWand)
                {
                    m_selected = true;
                    m_lastPoint = hit.transform.position;
                    m_lastSelected = hit.transform;

                    // The count is zero here because ClearObjectSeleced just ran, so the first
                    // pick always goes in; for a chip its parent is stored, and
                    // DeleteChipChangeEffect later reads a Slot and a SpriteRenderer from each
                    // stored object.
                    if (objectSelected.Count < MAX_WAND)
                    {
                        chip = hit.transform.GetComponent<Chip>();
                        if (chip)
                        {
                            AddChip(hit.transform.parent.gameObject);
                        }

                        else
                        {
                            Slot slot = hit.transform.GetComponent<Slot>();
                            if (slot)
                            {
                                AddChip(slot.gameObject);
                            }
                        }
                    }
                }

                // These swap the clicked chip in place and need a chip, so clicks on bare slots
                // are ignored.
                if (edit_FireBall && chip)
                {
                    ChangeChipByFireBall(chip);
                }

                if (edit_CrystalBall && chip)
                {
                    ChangeChipByCrystalBall(chip);
                }

                if (edit_MagicBook && chip)
                {
                    ChangeChipByBookBomb(chip);
                }
            } // End of Edit.Booster

            else if (edit_Enemy && chip)
            {
                // Enemy mode acts only on a chip hit: the chip is destroyed and the chosen
                // creature is created at its slot.
                if (edit_Spider)
                {
                    ChangeChipBySpider(chip);
                }
                if (edit_Frog)
                {
                    ChangeChipByFrog(chip);
                }
                if (edit_Penguine)
                {
                    ChangeChipByPenguine(chip);
                }
            }
        } //End of GetMouseDown

        else if (Input.GetMouseButton(0) && edit_MagicWand)
        {
            // The press frame takes the first branch, so this runs on the held frames after it,
            // adding objects under the cursor while the wand is on.
            Vector2 vMouse = controlCamera.ScreenPointToRay(Input.mousePosition).origin;
            hit = Physics2D.Raycast(vMouse, Vector2.zero);
            if (!hit.transform)
                return;

            if (hit.transform.position == m_lastPoint)
                return;

            // Once MAX_WAND objects are held, further drag hits are ignored.
            if (objectSelected.Count < MAX_WAND)
            {
                m_lastSelected = hit.transform;
                m_lastPoint = hit.transform.position;

                Chip chip = hit.transform.GetComponent<Chip>();
                if (chip)
                {
                    AddChip(hit.transform.parent.gameObject);
                }

                else
                {
                    Slot slot = hit.transform.GetComponent<Slot>();
                    if (slot)
                    {
                        AddChip(slot.gameObject);
                    }
                }
            }
        }

        else if (Input.GetMouseButtonUp(0))
        {
            // Clears only when the press began with the wand and exactly MAX_WAND objects were
            // gathered; with fewer, the red selection stays until the next press resets it.
            if (objectSelected.Count == MAX_WAND 
                && m_selected 
                && edit_MagicWand)
            {
                // Runs as a coroutine so the clears are spaced out while Update keeps running.
                StartCoroutine(ClearChipByWand());
                Debug.LogWarning(objectSelected.Count);
            }
            m_selected = false;
        }
    }

    void OnGUI()
    {
        // The buttons set useBooster directly, but the mode checks below run afterwards in the
        // same call, so with None chosen useBooster ends up false even after Initialize, while
        // Canvas stays hidden.
        if (GUILayout.Button("Initialize", GUILayout.Width(80f), GUILayout.Height(20f)))
        {
            ControlAssistant.main.useBooster = true;
            Canvas.SetActive(false);
        }

        if (GUILayout.Button("Exit  Edit", GUILayout.Width(80f), GUILayout.Height(20f)))
        {
            ControlAssistant.main.useBooster = false;
            Canvas.SetActive(true);
        }

        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 16));

        // Each toggle is drawn with a state derived from the other two flags rather than its own,
        // so the three act as a radio group: with Enemy on, clicking Edit Booster returns true,
        // Edit Enemy is then drawn off and None stays off; a pair left on by a click is settled by
        // the next OnGUI call.
        edit_Booster = GUILayout.Toggle((!edit_Enemy && !edit_None), "Edit Booster");
        edit_Enemy = GUILayout.Toggle((!edit_Booster && !edit_None), "Edit Enemy");
        edit_None = GUILayout.Toggle((!edit_Booster && !edit_Enemy), "None");

        GUILayout.EndHorizontal();

        // Booster mode turns editing on and drops the enemy picks, so a later switch to enemy mode
        // starts from Spider; the enemy branch likewise turns off every booster tool.
        if (edit_Booster)
        {
            ControlAssistant.main.useBooster = true;

            edit_Spider = false;
            edit_Frog = false;
            edit_Penguine = false;

            InspectorGUIBooster();
        }

        if (edit_Enemy)
        {
            AnimationAssistant.main.m_enemy = true;
            ControlAssistant.main.useBooster = true;

            edit_MagicBroom = false;
            edit_MagicBat = false;
            edit_MagicBook = false;
            edit_MagicCombo = false;
            edit_MagicWand = false;
            edit_FreeMove = false;
            edit_CrystalBall = false;
            edit_FireBall = false;
            edit_Hourglass = false;

            InspectorGUIEnemy();
            
        }

        if (edit_None)
            ControlAssistant.main.useBooster = false;
    }

    void InspectorGUIBooster()
    {

        GUILayout.BeginHorizontal(
                GUILayout.Width(Screen.width),
                GUILayout.Height(Screen.height / 10)
                );

        // Same radio pattern over nine tools in two rows: each is drawn on only when the eight
        // others are off, and the value a click returns makes the toggles after it draw off.
        edit_MagicBroom = GUILayout.Toggle(
            (!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo && !edit_FreeMove &&
            !edit_CrystalBall && !edit_FireBall && !edit_Hourglass),
            "Magic Broom");

        edit_MagicBook = GUILayout.Toggle(
            (!edit_MagicBroom && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo && !edit_FreeMove &&
            !edit_CrystalBall && !edit_FireBall && !edit_Hourglass),
            "Magic Book");

        edit_MagicWand = GUILayout.Toggle((
            !edit_MagicBook && !edit_MagicBroom && !edit_MagicBat && !edit_MagicCombo && !edit_FreeMove &&
            !edit_CrystalBall && !edit_FireBall && !edit_Hourglass),
            "Magic Wand");

        edit_MagicBat = GUILayout.Toggle((
            !edit_MagicBook && !edit_MagicWand && !edit_MagicBroom && !edit_MagicCombo && !edit_FreeMove &&
            !edit_CrystalBall && !edit_FireBall && !edit_Hourglass),
            "Magic Bat");

        edit_MagicCombo = GUILayout.Toggle(
            (!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicBroom && !edit_FreeMove &&
            !edit_CrystalBall && !edit_FireBall && !edit_Hourglass),
            "Magic Combo");
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal(
                GUILayout.Width(Screen.width),
                GUILayout.Height(Screen.height / 10)
                );

        edit_FreeMove = GUILayout.Toggle(
            (!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo && !edit_MagicBroom &&
            !edit_CrystalBall && !edit_FireBall && !edit_Hourglass),
            "Free Move");

        edit_CrystalBall = GUILayout.Toggle(
            (!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo && !edit_FreeMove &&
            !edit_MagicBroom && !edit_FireBall && !edit_Hourglass),
            "Crystal Ball");

        edit_FireBall = GUILayout.Toggle(
            (!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo && !edit_FreeMove &&
            !edit_CrystalBall && !edit_MagicBroom && !edit_Hourglass),
            "Fire Ball");

        edit_Hourglass = GUILayout.Toggle(
            (!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo && !edit_FreeMove &&
            !edit_CrystalBall && !edit_FireBall && !edit_MagicBroom),
            "Hour glass");

        GUILayout.EndHorizontal();
    }

    void InspectorGUIEnemy()
    {
        GUILayout.BeginHorizontal(
            GUILayout.Width(Screen.width),
            GUILayout.Height(Screen.height / 8)
            );

        // Spider is drawn on whenever Frog and Penguine are both off, which is how enemy mode
        // starts after booster mode turned all three off.
        edit_Spider = GUILayout.Toggle((!edit_Frog && !edit_Penguine), "Spider");
        edit_Frog = GUILayout.Toggle((!edit_Spider && !edit_Penguine), "Frog");
        edit_Penguine = GUILayout.Toggle((!edit_Spider && !edit_Frog), "Penguine");

        GUILayout.EndHorizontal();
    }

    void ClearChipByBroom(Chip pressedChip)
    {
        // DeleteChip reads parentSlot first, so a missing or destroyed chip returns here; Unity's
        // bool test is false for both.
        if (!pressedChip)
            return;

        DeleteChip(pressedChip);
    }

    void ClearSlotByBroom(Slot slot)
    {
        DeleteSlot(slot);
    }

    void ChangeChipByFireBall(Chip pressedChip)
    {
        // Coordinates are read before DestroyChip; the fire bomb is placed at the slot's world
        // position and takes the old chip's id, read after DestroyChip was called.
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;

        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewFireBomb(x, y, FieldAssistant.main.GetSlot(x, y).transform.position, pressedChip.id);
    }

    void ChangeChipByCrystalBall(Chip pressedChip)
    {
        // Same steps as the fire ball, creating a crystal bomb that also takes the old chip's id.
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;

        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewCrystalBomb(x, y, FieldAssistant.main.GetSlot(x, y).transform.position, pressedChip.id);
    }

    void ChangeChipByBookBomb(Chip pressedChip)
    {
        // Same steps again, but GetNewBookBomb gets no chip id.
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;

        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewBookBomb(x, y, FieldAssistant.main.GetSlot(x, y).transform.position);
    }

    void ChangeChipBySpider(Chip pressedChip)
    {
        // The spider, frog and penguin swaps share these steps: read the slot coordinates, destroy
        // the chip, then create the creature at the slot's position without a chip id.
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;

        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewSpider(x, y, FieldAssistant.main.GetSlot(x, y).transform.position);
    }

    void ChangeChipByFrog(Chip pressedChip)
    {
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;

        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewFrog(x, y, FieldAssistant.main.GetSlot(x, y).transform.position);
    }

    void ChangeChipByPenguine(Chip pressedChip)
    {
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;

        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewPenguine(x, y, FieldAssistant.main.GetSlot(x, y).transform.position);
    }

    IEnumerator ClearChipByWand()
    {
        // Takes the selection over, so a press while it clears starts a new one.
        Dictionary<string, GameObject> selected = objectSelected;
        List<string> names = objectNames;
        objectSelected = new Dictionary<string, GameObject>();
        objectNames = new List<string>();
        // Walks the taken-over names in pick order; the caller starts this only when exactly
        // MAX_WAND were held, so every index exists, and with a 0.1 second pause after each the
        // clear takes about 0.8 seconds.
        for (int i = 0; i < MAX_WAND; i++)
        {
            GameObject go = selected[names[i]];
            selected.Remove(go.name);

            DeleteChipChangeEffect(go);
            yield return new WaitForSeconds(0.1f);
        }

        selected.Clear();
        names.Clear();
        m_lastSelected = null;
        yield return null;
    }

    void DeleteChip(Chip pressedChip)
    {
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;

        FieldAssistant.main.EnemyCrush(x, y, false);
        FieldAssistant.main.BlockCrush(x, y, false);

        // Unity's bool test is false once the chip has been destroyed, in which case ice and chip
        // are left alone.
        if (pressedChip)
        {
            FieldAssistant.main.IceCrush(x, y);
            pressedChip.DestroyChip();
        }

        // Webs are found by a name built from the coordinates, x 3 and y 5 giving Web_3x5;
        // DontRequireReceiver keeps SendMessage from logging an error when nothing handles
        // WebCrush.
        GameObject web = GameObject.Find("Web_" + x + "x" + y);
        if (web)
            web.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
    }

    void DeleteSlot(Slot slot)
    {
        int x = slot.x;
        int y = slot.y;

        // Unlike DeleteChip this passes true to EnemyCrush, and the chip is reached through the
        // slot since the click hit the slot itself.
        FieldAssistant.main.EnemyCrush(x, y, true);
        FieldAssistant.main.BlockCrush(x, y, false);

        if (slot.GetChip())
        {
            FieldAssistant.main.IceCrush(x, y);
            slot.GetChip().DestroyChip();
        }

        GameObject web = GameObject.Find("Web_" + x + "x" + y);
        if (web)
            web.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
    }

    void DeleteChipChangeEffect(GameObject go)
    {
        // Turns the slot's red selection tint back to white before clearing it, and unlike the
        // broom paths passes true to both EnemyCrush and BlockCrush.
        Slot slot = go.GetComponent<Slot>();
        slot.GetComponent<SpriteRenderer>().color = Color.white;
        int x = slot.x;
        int y = slot.y;

        FieldAssistant.main.EnemyCrush(x, y, true);
        FieldAssistant.main.BlockCrush(x, y, true);

        if (slot.GetChip())
        {
            FieldAssistant.main.IceCrush(x, y);
            slot.GetChip().DestroyChip();
        }
        GameObject web = GameObject.Find("Web_" + x + "x" + y);
        if (web)
            web.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
    }

    void ClearSlot(Slot slot)
    {
        int x = slot.x;
        int y = slot.y;

        FieldAssistant.main.EnemyCrush(x, y, true);
        FieldAssistant.main.BlockCrush(x, y, false);

        if (slot.GetChip())
        {
            FieldAssistant.main.IceCrush(x, y);
            slot.GetChip().DestroyChip();
        }

        GameObject web = GameObject.Find("Web_" + x + "x" + y);
        if (web)
            web.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
    }

    void AddChip(GameObject go)
    {
        // Tints first, so an object already held is still shown red; the name check then keeps
        // duplicates out, and both collections get the same key so they stay in step.
        go.GetComponent<SpriteRenderer>().color = Color.red;
        if (objectSelected.ContainsKey(go.name))
            return;

        objectNames.Add(go.name);
        objectSelected.Add(go.name, go);
    }

    void ClearObjectSeleced()
    {
        // Resets each held object's tint through objectNames, which AddChip keeps in step with
        // objectSelected's keys, then empties both.
        for (int i = 0; i < objectNames.Count; i++)
        {
            objectSelected[objectNames[i]].GetComponent<SpriteRenderer>().color = Color.white;
        }

        objectSelected.Clear();
        objectNames.Clear();
    }
}
