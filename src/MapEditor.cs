/*
 * Edits level layouts on a 9 by 9 grid in Unity and saves each one as a JSON text file. Start
 * starts a coroutine that reads every numeric-named text asset under the Resources Map folder into
 * LevelProfileMaps, then builds 81 slot objects keyed by cell index. OnGUI redraws toggles and
 * text fields every frame, and their values decide what OnClick does to a clicked slot: clear it,
 * set its slot kind, or place one kind of piece while recording it in the per-cell arrays. LoadMap
 * copies a stored profile into those arrays and fields and redraws the pieces through
 * GenerateItem. SaveMap reads the same arrays and fields back into a new LevelProfile and writes
 * it to disk.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class MapEditor : MonoBehaviour
{

    /// <summary>
    /// Set in Start to the running editor for static access, and null until then.
    /// </summary>
    public static MapEditor main = null;

    /// <summary>
    /// Text of the Level field. Load and Save pass it to int.Parse, so a non-numeric entry throws
    /// there.
    /// </summary>
    private string stringLevel = "1";
    /// <summary>
    /// Slot-kind toggles that the GUI settles to one on. OnClick writes slot value 0, 1 or 2 for
    /// Normal, Block or Through.
    /// </summary>
    private bool m_normal = true;
    private bool m_block;
    private bool m_through;
    public const int MAX_WIDTH = 9;
    public const int MAX_HEIGHT = 9;
    bool[,] grid = new bool[MAX_WIDTH, MAX_HEIGHT];
    /// <summary>
    /// Parent of the 81 slot objects. GenerateSlot places them in its local space.
    /// </summary>
    public Transform parentItems;
    /// <summary>
    /// Slot sprites indexed by slot value: 0 normal, 1 block, 2 through, as OnClick and GetNewSlot
    /// use them.
    /// </summary>
    public UnityEngine.Sprite[] sprites;
    public Texture m_boxTexture;
    public GameObject slotPref;
    public Transform itemPref;
    /// <summary>
    /// The per-cell arrays use 0 for an empty cell. Block, web, ice and enemy store their level +
    /// 1, so a level 0 web is stored as 1; a plain chip stores its colour + 1, a bomb its colour.
    /// </summary>
    int[] slots = new int[81];
    int[] chips = new int[81];
    int[] webs = new int[81];
    int[] blocks = new int[81];
    /// <summary>
    /// Holds 0 for no bomb, or the Powerup row index + 1: 1 FireBall, 2 Crystal, 3 Book, which are
    /// the cases GenerateItem switches on.
    /// </summary>
    int[] _powerup = new int[81];
    int[] ices = new int[81];
    /// <summary>
    /// True where a bat sits. No level is stored for bats.
    /// </summary>
    bool[] bats = new bool[81];
    int[] enemys = new int[81];
    /// <summary>
    /// Nine entries, one per column. OnClick files a bottle under index % 9 with its order number,
    /// so a later bottle in the same column overwrites the earlier entry.
    /// </summary>
    int[] bottles = new int[9];
    bool[] fixedBottles = new bool[81];
    int move;
    bool edit_Move = true;
    bool edit_Timer;
    int timer;
    /// <summary>
    /// strMove, strTimer, strChipCount, the ages and the star scores are parsed only by SaveMap.
    /// strBlockLv, strWebLv, strIceLv and strEnemy are parsed on every placement click.
    /// </summary>
    string strMove = "0";
    string strTimer = "0";
    string strEnemy = "0";
    string strChipCount = "0";
    string strBlockLv = "0";
    string strSpiderLv = "0";
    string strFrogLv = "0";
    string strPenguineLv = "0";
    string strWebLv = "0";
    string strIceLv = "0";
    string strBat = "0";
    bool edit_MissionGoal;
    bool edit_FixedBottle;
    /// <summary>
    /// Count of bottle placements, given to each new bottle as its order number. Clear on a column
    /// holding a bottle resets it to 0, and LoadMap sets it from the profile's bottleCount.
    /// </summary>
    int bottleLv;
    int numberBottle;
    bool edit_EnemyGoal;
    bool edit_Chip;
    bool edit_Powerup;
    bool edit_Block;
    bool edit_Web;
    bool edit_Ice;
    bool edit_Bat;
    /// <summary>
    /// One flag per chip colour, matching chipNames by index. OnGUI keeps one on and copies its
    /// index to chip_id.
    /// </summary>
    bool[] chipTypes = new bool[6];
    string[] chipNames = { "Red", "Green", "Blue", "Yellow", "Purple", "Gray" };
    bool[] PowerupTypes = new bool[3];
    string[] PowerupNames = { "FireBall", "Crystal", "Book" };
    /// <summary>
    /// Colour picked in the Chip row, 0 to 5. It keeps its value while that row is hidden, and it
    /// also colours Fire and Crystal bombs.
    /// </summary>
    int chip_id;
    int power_id;
    Transform currentObject;
    public Transform beginPos;
    /// <summary>
    /// Star score texts that SaveMap parses. The six zeros parse as 0.
    /// </summary>
    string first = "000000";
    string second = "000000";
    string third = "000000";
    /// <summary>
    /// The piece sprite arrays are indexed by colour (chip, fire, crystal) or by level (block, web,
    /// ice, enemy), so each needs an entry for every value the editor can produce.
    /// </summary>
    public UnityEngine.Sprite[] chipSprites;
    public UnityEngine.Sprite[] fireSprites;
    public UnityEngine.Sprite[] crystalSprites;
    public UnityEngine.Sprite bookSprite;
    public UnityEngine.Sprite batSprite;
    public UnityEngine.Sprite[] blockSprites;
    public UnityEngine.Sprite[] webSprites;
    public UnityEngine.Sprite[] iceSprites;
    public UnityEngine.Sprite[] enemySprites;
    public UnityEngine.Sprite bottleSprite;
    bool edit_AddBooster;
    bool edit_Tutorial;
    string str_Tutorial = string.Empty;
    bool edit_scoreTarget = true;
    bool edit_webTarget;
    bool edit_iceTarget;
    bool edit_EnemyTarget;
    bool edit_missionTarget;
    bool edit_Clear;
    private int level;
    public Camera controlCamera;
    private Vector2 pressPoint;
    private List<LevelProfile> LevelProfileMaps;
    /// <summary>
    /// Distance between neighbouring slot centres in parent-local units.
    /// </summary>
    private float slotoffset = 0.8f;
    /// <summary>
    /// Slot objects keyed by cell index as text, the same string as each object's name.
    /// GenerateSlot fills it once.
    /// </summary>
    private Dictionary<string, GameObject> SlotList;

    /// <summary>
    /// LoadAllMapAsset only starts a coroutine, so LevelProfileMaps is still empty when Start
    /// returns and fills over the next frames. SlotList must exist before GenerateSlot adds to it.
    /// </summary>
    void Start()
    {
        main = this;
        LevelProfileMaps = new List<LevelProfile>();
        LoadAllMapAsset();
        SlotList = new Dictionary<string, GameObject>();
        // Zeroes the per-cell arrays. ices is not touched here, since a new int array already
        // holds zeros.
        for (int i = 0; i < 81; i++)
        {
            slots[i] = 0;
            blocks[i] = 0;
            webs[i] = 0;
            bats[i] = false;
            fixedBottles[i] = false;
            chips[i] = 0;
            _powerup[i] = 0;
            enemys[i] = 0;
        }
        for (int j = 0; j < 9; j++)
        {
            bottles[j] = 0;
        }
        GenerateSlot();
    }
    void Update()
    {

    }
    /// <summary>
    /// Immediate-mode GUI, so it runs and rebuilds every frame. Each exclusive toggle group is
    /// written as "on when none of the others is on". Clicking a second option while one is on
    /// leaves both on for one pass, and then only the clicked one stays on.
    /// </summary>
    void OnGUI()
    {
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 4));
        GUILayout.BeginVertical(GUILayout.Width(Screen.width / 4), GUILayout.Height(Screen.height / 5));
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width / 4), GUILayout.Height(20f));
        m_normal = GUILayout.Toggle(!(m_block || m_through), "Normal");
        // Example: Normal is on and Block is clicked. This pass gives Normal true, Block true and
        // Through false. On the next pass Normal reads Block as on and turns false, and Block
        // reads both others as off and stays true.
        m_block = GUILayout.Toggle(!(m_through || m_normal), "Block");
        m_through = GUILayout.Toggle(!(m_block || m_normal), "Through");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width / 4), GUILayout.Height(20f));
        if (GUILayout.Button("Load", GUILayout.Width(60f)))
        {
            // int.Parse throws on a non-numeric Level field. LoadMap itself ignores a number above
            // the count of profiles read so far.
            LoadMap(int.Parse(stringLevel));
            Debug.LogWarning("Count map: " + LevelProfileMaps[0].firstStarScore);
        }
        GUILayout.Label("Level: ");
        stringLevel = GUILayout.TextField(stringLevel);
        // Sets level to 0 when the text is not a number.
        int.TryParse(stringLevel, out level);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Height(20f));
        if (GUILayout.Button("Save", GUILayout.Width(60f)))
        {
            SaveMap();
        }
        if (GUILayout.Button("Reset ", GUILayout.Width(60f)))
        {
            Reset();
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Height(20f));
        // Uses the same exclusive pattern as the slot kinds. Only the active mode's field is
        // shown, but the hidden one keeps its last text, and SaveMap still parses it.
        edit_Move = GUILayout.Toggle(!edit_Timer, "Move");
        if (edit_Move)
        {
            strMove = GUILayout.TextField(strMove, GUILayout.Width(30f));
        }
        edit_Timer = GUILayout.Toggle(!edit_Move, "Timer");
        if (edit_Timer)
        {
            strTimer = GUILayout.TextField(strTimer, GUILayout.Width(40f));
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.Space(30f);
        GUILayout.BeginVertical(GUILayout.Width(Screen.width * 3 / 4), GUILayout.Height(Screen.height / 4));
        GUILayout.BeginHorizontal(GUILayout.Height(20f));
        GUILayout.EndHorizontal();
        edit_Chip = GUILayout.Toggle(edit_Chip, "Chip", GUILayout.Height(20f));
        if (edit_Chip)
        {
            GUILayout.BeginHorizontal(GUILayout.Height(20f));
            // The rotating indices i1 to i5 name the other five colours, so a colour turns on when
            // none of the rest is on. With all off at start, Red comes on in the first pass and
            // blocks the others.
            for (int i = 0; i < 6; i++)
            {
                int i1 = (i + 1) % 6;
                int i2 = (i + 2) % 6;
                int i3 = (i + 3) % 6;
                int i4 = (i + 4) % 6;
                int i5 = (i + 5) % 6;
                chipTypes[i] = GUILayout.Toggle(!(chipTypes[i1] || chipTypes[i2] || chipTypes[i3] || chipTypes[i4] || chipTypes[i5]), chipNames[i]);
            }
            // chip_id takes the lowest index that is on. If Red is on and Blue is clicked, both
            // are on for that pass and chip_id stays 0 until the next pass turns Red off.
            for (int i = 0; i < 6; i++)
            {
                if (chipTypes[i])
                {
                    chip_id = i;
                    break;
                }
            }
            GUILayout.EndHorizontal();
        }
        edit_Powerup = GUILayout.Toggle(edit_Powerup, "Powerup");
        if (edit_Powerup)
        {
            GUILayout.BeginHorizontal(GUILayout.Height(20f));
            // The same rotation over three names, so FireBall starts on.
            for (int i = 0; i < 3; i++)
            {
                int i1 = (i + 1) % 3;
                int i2 = (i + 2) % 3;
                PowerupTypes[i] = GUILayout.Toggle(!(PowerupTypes[i1] || PowerupTypes[i2]), PowerupNames[i]);
            }
            for (int i = 0; i < 3; i++)
            {
                if (PowerupTypes[i])
                {
                    power_id = i;
                    break;
                }
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.BeginHorizontal(GUILayout.Height(20f));
        // A five-way version of the same pattern. Score starts on because edit_scoreTarget is
        // initialised true. SaveMap checks web, ice, enemy and mission in that order, and falls
        // back to Score.
        edit_scoreTarget = GUILayout.Toggle(!(edit_webTarget || edit_iceTarget || edit_EnemyTarget || edit_missionTarget), "Score Target");
        edit_webTarget = GUILayout.Toggle(!(edit_scoreTarget || edit_iceTarget || edit_EnemyTarget || edit_missionTarget), "Web Target");
        edit_iceTarget = GUILayout.Toggle(!(edit_webTarget || edit_scoreTarget || edit_EnemyTarget || edit_missionTarget), "Ice Target");
        edit_EnemyTarget = GUILayout.Toggle(!(edit_webTarget || edit_iceTarget || edit_scoreTarget || edit_missionTarget), "Enemy Target");
        edit_missionTarget = GUILayout.Toggle(!(edit_webTarget || edit_iceTarget || edit_EnemyTarget || edit_scoreTarget), "Mission Target");
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(200f), GUILayout.Height(20f));
        GUILayout.Label("Chip Count: ");
        strChipCount = GUILayout.TextField(strChipCount, GUILayout.Width(30f));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(200f), GUILayout.Height(20f));
        GUILayout.Label("First Star Score: ");
        first = GUILayout.TextField(first, GUILayout.Width(100f));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(200f), GUILayout.Height(20f));
        GUILayout.Label("Second Star Score: ");
        second = GUILayout.TextField(second, GUILayout.Width(100f));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(200f), GUILayout.Height(20f));
        GUILayout.Label("Third Star Score: ");
        third = GUILayout.TextField(third, GUILayout.Width(100f));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(100f), GUILayout.Height(20f));
        // Block, Web and Ice toggle independently. OnClick applies only the first enabled mode in
        // its order, so several on at once still place one piece per click.
        edit_Block = GUILayout.Toggle(edit_Block, "Block");
        if (edit_Block)
        {
            strBlockLv = GUILayout.TextField(strBlockLv, GUILayout.Width(20f));
        }
        edit_Web = GUILayout.Toggle(edit_Web, "Web");
        if (edit_Web)
        {
            strWebLv = GUILayout.TextField(strWebLv, GUILayout.Width(20f));
        }
        edit_Ice = GUILayout.Toggle(edit_Ice, "Ice");
        if (edit_Ice)
        {
            strIceLv = GUILayout.TextField(strIceLv, GUILayout.Width(20f));
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80f), GUILayout.Height(20f));
        // The text beside the Enemy toggle is the enemy level, which picks the sprite from
        // enemySprites and is stored as level + 1.
        edit_EnemyGoal = GUILayout.Toggle(edit_EnemyGoal, "Enemy", GUILayout.Width(50f));
        strEnemy = GUILayout.TextField(strEnemy, GUILayout.Width(30f));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80f), GUILayout.Height(20f));
        // The ages are saved with the level and read back by LoadMap. Placing pieces does not use
        // them.
        GUILayout.Label("Spider Age: ", GUILayout.Width(50f));
        strSpiderLv = GUILayout.TextField(strSpiderLv, GUILayout.Width(30f));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80f), GUILayout.Height(20f));
        GUILayout.Label("Frog Age: ", GUILayout.Width(50f));
        strFrogLv = GUILayout.TextField(strFrogLv, GUILayout.Width(30f));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80f), GUILayout.Height(20f));
        GUILayout.Label("Penguine Age: ", GUILayout.Width(50f));
        strPenguineLv = GUILayout.TextField(strPenguineLv, GUILayout.Width(30f));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80f), GUILayout.Height(20f));
        edit_MissionGoal = GUILayout.Toggle(edit_MissionGoal, "Bottle", GUILayout.Width(80f));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80f), GUILayout.Height(20f));
        edit_FixedBottle = GUILayout.Toggle(edit_FixedBottle, "Fixed Bottle", GUILayout.Width(80f));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80f), GUILayout.Height(20f));
        edit_Bat = GUILayout.Toggle(edit_Bat, "Bat", GUILayout.Width(80f));
        strBat = GUILayout.TextField(strBat, GUILayout.Width(20f));
        GUILayout.EndHorizontal();
        // Add booster and Tutorial are stored in the profile. Tutorial also decides whether
        // GenerateItem draws plain chips on load.
        edit_AddBooster = GUILayout.Toggle(edit_AddBooster, "Add booster", GUILayout.Width(80f), GUILayout.Height(20f));
        edit_Tutorial = GUILayout.Toggle(edit_Tutorial, "Tutorial", GUILayout.Width(80f), GUILayout.Height(20f));
        if (edit_Tutorial)
        {
            GUILayout.BeginHorizontal(GUILayout.Width(400f), GUILayout.Height(30f));
            GUILayout.Label("Tutorial:");
            str_Tutorial = GUILayout.TextField(str_Tutorial, GUILayout.Width(300f));
            GUILayout.EndHorizontal();
        }
        // OnClick checks Clear before the slot kind, so while it is on, clicks only empty cells.
        edit_Clear = GUILayout.Toggle(edit_Clear, "Clear", GUILayout.Width(100), GUILayout.Height(20));

    }
    /// <summary>
    /// Handles a click on one slot object. The slot kind is written first. Block and Through end
    /// the click there, so pieces go only on Normal cells. Only the first enabled piece mode in the
    /// order chip, powerup, web, ice, bat, fixed bottle, block, enemy, bottle is applied.
    /// </summary>
    public void OnClick(GameObject go)
    {
        // Relies on GenerateSlot's naming: index % 9 is the column and index / 9 the row, so "22"
        // is row 2, column 4.
        int index = int.Parse(go.name);
        int i = index % 9;
        int j = index / 9;
        if (edit_Clear)
        {
            Clear(index);
            return;
        }
        else if (m_normal)
        {
            // A Normal click also turns a block or through cell back to normal before any piece is
            // placed.
            slots[index] = 0;
            go.GetComponent<SpriteRenderer>().sprite = sprites[0];

        }
        if (m_block)
        {
            slots[index] = 1;
            go.GetComponent<SpriteRenderer>().sprite = sprites[1];

            return;
        }
        else if (m_through)
        {
            slots[index] = 2;

            go.GetComponent<SpriteRenderer>().sprite = sprites[2];
            return;
        }

        // All four level texts are parsed on every placement click, so each must hold an integer
        // even when its mode is off.
        int blockLv = int.Parse(strBlockLv);
        int webLv = int.Parse(strWebLv);
        int iceLv = int.Parse(strIceLv);
        int enemyLv = int.Parse(strEnemy);
        if (edit_Chip && m_normal)
        {
            GetNewChip(index, chip_id);
            // A cell that already holds a bomb keeps the raw colour, as bombs store it. Otherwise
            // the colour + 1 is stored, so Blue (2) becomes 3.
            chips[index] = _powerup[index] > 0 ? chip_id : chip_id + 1;
        }
        else if (edit_Powerup && m_normal)
        {
            // The bomb colour comes from chip_id, the colour last picked in the Chip row. Book
            // ignores it.
            switch (power_id)
            {
                case 0:
                    GetNewFire(index, chip_id);
                    break;
                case 1:
                    GetNewCrystal(index, chip_id);
                    break;
                case 2:
                    GetNewBook(index);
                    break;
                default:
                    break;
            }
            // Bombs store the raw colour, so a Red bomb stores 0 in chips, the same value as an
            // empty cell. _powerup is what marks the bomb.
            chips[index] = chip_id;
            _powerup[index] = power_id + 1;
        }
        else if (edit_Web && m_normal)
        {
            // A level 2 web draws webSprites[2] and stores 3, which keeps 0 for no web.
            GetNewWeb(index, webLv);
            webs[index] = webLv + 1;
        }
        else if (edit_Ice && m_normal)
        {
            GetNewIce(index, iceLv);
            ices[index] = iceLv + 1;
        }
        else if (edit_Bat && m_normal)
        {
            GetNewBat(index);
            bats[index] = true;
        }
        else if (edit_FixedBottle && m_normal)
        {
            GetNewFixedBottle(index);
            fixedBottles[index] = true;
        }
        else if (edit_Block && m_normal)
        {
            GetNewBlock(index, blockLv);
            blocks[index] = blockLv + 1;
        }
        else if (edit_EnemyGoal && m_normal)
        {
            enemys[index] = enemyLv + 1;
            GetNewEnemy(index, enemyLv);
        }
        else if (edit_MissionGoal && m_normal)
        {
            GetNewMission(index);
            // Example: the first bottle, at cell 20 (column 2), makes bottleLv 1 and bottles[2] =
            // 1. A second, at cell 41 (column 5), gives bottles[5] = 2. The count rises even when
            // GetNewMission finds a bottle already drawn on the cell.
            bottleLv += 1;
            bottles[index % 9] = bottleLv;
        }

    }
    /// <summary>
    /// Copies one stored profile into the editor. A level above the count of profiles read so far
    /// is ignored, so Load does nothing for a level LoadFiles has not reached yet.
    /// </summary>
    private void LoadMap(int level)
    {
        if (level > LevelProfileMaps.Count)
        {
            return;
        }
        LevelProfile _level = LoadMapAsset(level);
        // Copies of the profile's arrays, so edits and Reset leave the loaded level as it was read.
        slots = (int[])_level.slot.Clone();
        chips = (int[])_level.chip.Clone();
        blocks = (int[])_level.block.Clone();
        webs = (int[])_level.web.Clone();
        ices = (int[])_level.Ices.Clone();
        _powerup = (int[])_level.powerup.Clone();
        bats = (bool[])_level.bat.Clone();
        fixedBottles = (bool[])_level.fixedBottle.Clone();
        enemys = (int[])_level.enemy.Clone();
        bottles = (int[])_level.bottle.Clone();
        // Later bottle clicks continue numbering from the loaded count.
        bottleLv = _level.bottleCount;
        // The target flags are cleared first, so only the loaded level's target is on.
        edit_scoreTarget = edit_webTarget = edit_iceTarget = edit_EnemyTarget = edit_missionTarget = false;
        // A gameMode that is neither Move nor Timer leaves both off, and OnGUI then turns Move
        // back on.
        edit_Move = _level.gameMode == GameMode.Move;
        edit_Timer = _level.gameMode == GameMode.Timer;
        switch (_level.target)
        {
            case FieldTarget.Score:
                edit_scoreTarget = true;
                break;
            case FieldTarget.Enemy:
                edit_EnemyTarget = true;
                break;
            case FieldTarget.Mission:
                edit_missionTarget = true;
                break;
            case FieldTarget.Web:
                edit_webTarget = true;
                break;
            case FieldTarget.Ice:
                edit_iceTarget = true;
                break;
            default:
                break;
        }
        stringLevel = _level.level.ToString();
        strMove = _level.moveCount.ToString();
        strTimer = _level.duraction.ToString();
        first = _level.firstStarScore.ToString();
        second = _level.secondStarScore.ToString();
        third = _level.thirdStarScore.ToString();
        strChipCount = _level.chipCount.ToString();
        edit_AddBooster = _level.addBooster;
        edit_Tutorial = _level.isTutorial;
        str_Tutorial = _level.strTutorial;
        strSpiderLv = _level.spiderAge.ToString();
        strFrogLv = _level.frogAge.ToString();
        strPenguineLv = _level.penguineAge.ToString();
        // The earlier level's pieces go at once, so GenerateItem builds this level's afresh.
        foreach (GameObject slot in SlotList.Values)
        {
            while (slot.transform.childCount > 0)
            {
                // DestroyImmediate is used rather than Destroy. A deferred destroy would leave the
                // old children findable by name, and the GetNew methods in GenerateItem would
                // reuse objects that are about to vanish.
                DestroyImmediate(slot.transform.GetChild(0).gameObject);
            }
        }
        GenerateItem();
    }
    /// <summary>
    /// Builds a LevelProfile from the current fields and arrays and writes it. Every numeric text,
    /// shown or hidden, goes through int.Parse, so one non-numeric field throws and nothing is
    /// written. The level number serves as both id and level, and width and height are fixed at 9.
    /// </summary>
    private void SaveMap()
    {
        // Move is chosen unless the Timer toggle has turned Move off.
        GameMode currentMode = edit_Move == true ? GameMode.Move : GameMode.Timer;
        FieldTarget currentTarget = FieldTarget.Score;
        if (edit_webTarget)
        {
            currentTarget = FieldTarget.Web;
        }
        else if (edit_iceTarget)
        {
            currentTarget = FieldTarget.Ice;
        }
        else if (edit_EnemyTarget)
        {
            currentTarget = FieldTarget.Enemy;
        }
        else if (edit_missionTarget)
        {
            currentTarget = FieldTarget.Mission;
        }
        LevelProfile profile = new LevelProfile(int.Parse(stringLevel), int.Parse(stringLevel), 9, 9, int.Parse(strChipCount), int.Parse(strMove), int.Parse(first), int.Parse(second), int.Parse(third),
                           currentTarget, int.Parse(strTimer), slots, chips, webs, blocks, ices, _powerup, bats, currentMode, edit_AddBooster, bottleLv, bottles, enemys, int.Parse(strSpiderLv), int.Parse(strFrogLv), int.Parse(strPenguineLv), edit_Tutorial, str_Tutorial, fixedBottles);
        SaveMap(profile);
    }
    /// <summary>
    /// Empties one cell in every array and removes its child pieces. Bottles are filed per column,
    /// so clearing any cell in a column with a bottle removes that column's entry and restarts
    /// bottleLv at 0 for later bottles.
    /// </summary>
    void Clear(int index)
    {
        slots[index] = 0;
        blocks[index] = 0;
        webs[index] = 0;
        bats[index] = false;
        fixedBottles[index] = false;
        chips[index] = 0;
        _powerup[index] = 0;
        enemys[index] = 0;
        ices[index] = 0;
        if (bottles[index % 9] > 0)
        {
            bottles[index % 9] = 0;
            bottleLv = 0;
        }
        GameObject slot = SlotList[index.ToString()];
        slot.GetComponent<SpriteRenderer>().sprite = sprites[0];
        // Destroy is deferred to the end of the frame, so childCount does not drop inside the loop
        // and a forward walk reaches every child.
        for (int i = 0; i < slot.transform.childCount; i++)
        {
            Destroy(slot.transform.GetChild(i).gameObject);
        }

    }
    /// <summary>
    /// Does what Clear does for all 81 cells and every column. LevelProfileMaps, the text fields
    /// and the toggles keep their values.
    /// </summary>
    void Reset()
    {
        for (int i = 0; i < 81; i++)
        {
            slots[i] = 0;
            blocks[i] = 0;
            webs[i] = 0;
            bats[i] = false;
            fixedBottles[i] = false;
            chips[i] = 0;
            _powerup[i] = 0;
            enemys[i] = 0;
            ices[i] = 0;
        }
        for (int j = 0; j < 9; j++)
        {
            bottles[j] = 0;
        }
        bottleLv = 0;
        foreach (KeyValuePair<string, GameObject> pair in SlotList)
        {
            pair.Value.GetComponent<SpriteRenderer>().sprite = sprites[0];
            for (int i = 0; i < pair.Value.transform.childCount; i++)
            {
                Destroy(pair.Value.transform.GetChild(i).gameObject);
            }
        }
    }


    /// <summary>
    /// Writes the profile as JSON under the key "Map", the key LoadFiles reads back, to a file
    /// named after levelID with a .txt extension.
    /// </summary>
    void SaveMap(LevelProfile _levelProfile)
    {
        OnePF.JSON json = new OnePF.JSON();
        json["Map"] = (OnePF.JSON)_levelProfile;
        string newJson = json.serialized;
        string newName = _levelProfile.levelID.ToString();
        string fullPath = string.Empty;
        // On Android the file goes under persistentDataPath, which Resources.LoadAll in LoadFiles
        // does not search. Elsewhere it goes under dataPath. In both cases FileStream does not
        // create the Resources/Map folder, so that folder must already exist.
        if (Application.platform == RuntimePlatform.Android)
        {
            fullPath = Application.persistentDataPath + "/Resources/Map/" + newName + ".txt";
        }
        else
        {
            fullPath = Application.dataPath + "/Resources/Map/" + newName + ".txt";
        }
        // FileMode.Create replaces an earlier file for the same level. GetBytes emits no
        // byte-order mark, so the file holds only the JSON bytes.
        using (FileStream stream = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
        {
            var data = new UTF8Encoding(true).GetBytes(newJson);
            stream.Write(data, 0, data.Length);
        }
    }

    /// <summary>
    /// Starts LoadFiles by name, so renaming that method breaks the lookup without a compile error.
    /// </summary>
    void LoadAllMapAsset()
    {
        StartCoroutine("LoadFiles");
    }
    /// <summary>
    /// Reads every text asset in Resources/Map, sorted by numeric name, and adds one profile per
    /// frame. Assets named 1, 2 and 10 sort as 1, 2, 10 rather than 1, 10, 2. A name that is not an
    /// integer makes int.Parse throw, and no profile is loaded.
    /// </summary>
    IEnumerator LoadFiles()
    {
        var textAssets = Resources.LoadAll<TextAsset>("Map");
        List<TextAsset> textAssetList = new List<TextAsset>(textAssets);
        textAssetList = textAssetList.OrderBy(asset => int.Parse(asset.name)).ToList();
        for (int i = 0; i < textAssetList.Count; i++)
        {
            string jsonString = textAssetList[i].text;
            OnePF.JSON js = new OnePF.JSON();
            js.serialized = jsonString;

            LevelProfile lv = (LevelProfile)js.ToJSON("Map");
            LevelProfileMaps.Add(lv);
            // Yielding after each asset spreads the parsing over frames while LevelProfileMaps
            // grows.
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);

    }
    /// <summary>
    /// Level numbers map to list positions, not to file names. Level 3 returns the third asset in
    /// sorted order, which is "10" when the names are 1, 2 and 10. Returns null above the count,
    /// which LoadMap checks first.
    /// </summary>
    LevelProfile LoadMapAsset(int level)
    {
        if (LevelProfileMaps.Count < level)
        {
            return null;
        }
        return LevelProfileMaps[level - 1];
    }

    /// <summary>
    /// Puts one chip on a cell. It reuses a child named Chip or gets a new object from
    /// ContainItemMap. The rename at the end is what lets later Find calls reuse it, so a cell
    /// holds at most one chip.
    /// </summary>
    void GetNewChip(int Index, int id)
    {
        GameObject slot = SlotList[Index.ToString()];
        GameObject obj;
        if (!slot.transform.Find("Chip"))
        {
            obj = ContainItemMap.main.GetItem("SimpleChip");
        }
        else
        {
            obj = slot.transform.Find("Chip").gameObject;
        }
        // SetParent keeps the world position, and the next line then moves the chip onto the slot
        // centre.
        obj.transform.SetParent(slot.transform, true);
        obj.transform.localPosition = Vector3.zero;
        obj.GetComponent<SpriteRenderer>().sprite = chipSprites[id];
        obj.name = "Chip";
    }
    /// <summary>
    /// A bomb replaces the plain chip: any Chip child is destroyed at the end of the frame, then
    /// one BookBomb is reused or made. The Book bomb has no colour sprite.
    /// </summary>
    void GetNewBook(int Index)
    {
        GameObject slot = SlotList[Index.ToString()];
        if (slot.transform.Find("Chip"))
        {
            GameObject _obj = slot.transform.Find("Chip").gameObject;
            Destroy(_obj);
        }
        GameObject obj;
        if (!slot.transform.Find("BookBomb"))
        {
            obj = ContainItemMap.main.GetItem("BookBomb");
        }
        else
        {
            obj = slot.transform.Find("BookBomb").gameObject;
        }
        obj.transform.SetParent(slot.transform, true);
        obj.transform.localPosition = Vector3.zero;
        obj.name = "BookBomb";
    }
    /// <summary>
    /// Works like GetNewBook, but picks the sprite by colour from crystalSprites and returns the
    /// bomb object.
    /// </summary>
    GameObject GetNewCrystal(int Index, int id)
    {
        GameObject slot = SlotList[Index.ToString()];
        if (slot.transform.Find("Chip"))
        {
            GameObject _obj = slot.transform.Find("Chip").gameObject;
            Destroy(_obj);
        }
        GameObject obj;
        if (!slot.transform.Find("CrystalBomb"))
        {
            obj = ContainItemMap.main.GetItem("CrystalBomb");
        }
        else
        {
            obj = slot.transform.Find("CrystalBomb").gameObject;
        }
        obj.transform.SetParent(slot.transform, true);
        obj.transform.localPosition = Vector3.zero;
        obj.GetComponent<SpriteRenderer>().sprite = crystalSprites[id];
        obj.name = "CrystalBomb";
        return obj;
    }
    /// <summary>
    /// Works like GetNewCrystal, with fireSprites and the name FireBomb, and returns nothing.
    /// </summary>
    void GetNewFire(int Index, int id)
    {
        GameObject slot = SlotList[Index.ToString()];
        if (slot.transform.Find("Chip"))
        {
            GameObject _obj = slot.transform.Find("Chip").gameObject;
            Destroy(_obj);
        }
        GameObject obj;
        if (!slot.transform.Find("FireBomb"))
        {
            obj = ContainItemMap.main.GetItem("FireBomb");
        }
        else
        {
            obj = slot.transform.Find("FireBomb").gameObject;
        }
        obj.transform.SetParent(slot.transform, true);
        obj.GetComponent<SpriteRenderer>().sprite = fireSprites[id];
        obj.transform.localPosition = Vector3.zero;
        obj.name = "FireBomb";
    }
    /// <summary>
    /// Reuses or adds the cell's Enemy child and picks its sprite by level, so enemySprites must
    /// cover every level typed. Returns the object.
    /// </summary>
    GameObject GetNewEnemy(int Index, int lv)
    {
        GameObject slot = SlotList[Index.ToString()];
        GameObject obj;
        if (!slot.transform.Find("Enemy"))
        {
            obj = ContainItemMap.main.GetItem("Enemy");
        }
        else
        {
            obj = slot.transform.Find("Enemy").gameObject;
        }
        obj.GetComponent<SpriteRenderer>().sprite = enemySprites[lv];
        obj.transform.SetParent(slot.transform, true);
        obj.transform.localPosition = Vector3.zero;
        obj.name = "Enemy";
        return obj;
    }
    /// <summary>
    /// Reuses or adds one Bat child, with no sprite change.
    /// </summary>
    void GetNewBat(int Index)
    {
        GameObject slot = SlotList[Index.ToString()];
        GameObject obj;
        if (!slot.transform.Find("Bat"))
        {
            obj = ContainItemMap.main.GetItem("Bat");
        }
        else
        {
            obj = slot.transform.Find("Bat").gameObject;
        }
        obj.transform.SetParent(slot.transform, true);
        obj.transform.localPosition = Vector3.zero;
        obj.name = "Bat";
    }
    /// <summary>
    /// lv indexes blockSprites. GenerateItem passes the stored value minus 1.
    /// </summary>
    void GetNewBlock(int Index, int lv)
    {
        GameObject slot = SlotList[Index.ToString()];
        GameObject obj;
        if (!slot.transform.Find("Block"))
        {
            obj = ContainItemMap.main.GetItem("Block");
        }
        else
        {
            obj = slot.transform.Find("Block").gameObject;
        }
        obj.GetComponent<SpriteRenderer>().sprite = blockSprites[lv];
        obj.transform.SetParent(slot.transform, true);
        obj.transform.localPosition = Vector3.zero;
        obj.name = "Block";
    }
    /// <summary>
    /// The same reuse-or-add pattern, with webSprites indexed by level.
    /// </summary>
    void GetNewWeb(int Index, int lv)
    {
        GameObject slot = SlotList[Index.ToString()];
        GameObject obj;
        if (!slot.transform.Find("Web"))
        {
            obj = ContainItemMap.main.GetItem("Web");
        }
        else
        {
            obj = slot.transform.Find("Web").gameObject;
        }
        obj.GetComponent<SpriteRenderer>().sprite = webSprites[lv];
        obj.transform.SetParent(slot.transform, true);
        obj.transform.localPosition = Vector3.zero;
        obj.name = "Web";
    }
    /// <summary>
    /// The same reuse-or-add pattern, with iceSprites indexed by level.
    /// </summary>
    void GetNewIce(int Index, int lv)
    {
        GameObject slot = SlotList[Index.ToString()];
        GameObject obj;
        if (!slot.transform.Find("Ice"))
        {
            obj = ContainItemMap.main.GetItem("Ice");
        }
        else
        {
            obj = slot.transform.Find("Ice").gameObject;
        }
        obj.GetComponent<SpriteRenderer>().sprite = iceSprites[lv];
        obj.transform.SetParent(slot.transform, true);
        obj.transform.localPosition = Vector3.zero;
        obj.name = "Ice";
    }
    /// <summary>
    /// Reuses or adds one child named Fixed, with no sprite change.
    /// </summary>
    void GetNewFixedBottle(int Index)
    {
        GameObject slot = SlotList[Index.ToString()];
        GameObject obj;
        if (!slot.transform.Find("Fixed"))
        {
            obj = ContainItemMap.main.GetItem("Fixed");
        }
        else
        {
            obj = slot.transform.Find("Fixed").gameObject;
        }
        obj.transform.SetParent(slot.transform, true);
        obj.transform.localPosition = Vector3.zero;
        obj.name = "Fixed";
    }
    /// <summary>
    /// Unlike the other GetNew methods, this returns at once when a Bottle child exists and sets no
    /// sprite, so a second click keeps the first object.
    /// </summary>
    void GetNewMission(int Index)
    {
        GameObject slot = SlotList[Index.ToString()];
        if (slot.transform.Find("Bottle"))
        {
            return;
        }

        GameObject obj = ContainItemMap.main.GetItem("Bottle");
        obj.transform.SetParent(slot.transform, true);
        obj.transform.localPosition = Vector3.zero;
        obj.name = "Bottle";
    }
    /// <summary>
    /// Picks the sprite by the cell's slot value, so sprites needs an entry for each value in
    /// slots.
    /// </summary>
    void GetNewSlot(int Index)
    {
        GameObject slot = SlotList[Index.ToString()];
        slot.GetComponent<SpriteRenderer>().sprite = sprites[slots[Index]];
    }
    /// <summary>
    /// Redraws every cell from the arrays and undoes the +1 on stored levels. Draw order matters
    /// where pieces share a cell: a tutorial chip drawn first is destroyed by a later bomb on the
    /// same cell.
    /// </summary>
    void GenerateItem()
    {
        for (int i = 0; i < 81; i++)
        {
            GetNewSlot(i);
        }
        // Chips are drawn only for tutorial levels, and only for cells that hold one.
        if (edit_Tutorial)
        {
            for (int i = 0; i < 81; i++)
            {
                if (chips[i] > 0)
                {
                    GetNewChip(i, chips[i] - 1);
                }
            }
        }
        for (int i = 0; i < 81; i++)
        {
            if (blocks[i] > 0)
            {
                GetNewBlock(i, blocks[i] - 1);
            }
        }

        for (int i = 0; i < 81; i++)
        {
            if (webs[i] > 0)
            {
                GetNewWeb(i, webs[i] - 1);
            }
        }
        for (int i = 0; i < 81; i++)
        {
            if (ices[i] > 0)
            {
                GetNewIce(i, ices[i] - 1);
            }
        }

        for (int i = 0; i < 81; i++)
        {
            if (bats[i])
            {
                GetNewBat(i);
            }
        }

        for (int i = 0; i < 81; i++)
        {
            if (enemys[i] > 0)
            {
                GetNewEnemy(i, enemys[i] - 1);
            }
        }
        for (int i = 0; i < 81; i++)
        {
            if (fixedBottles[i])
            {
                GetNewFixedBottle(i);
            }
        }
        for (int i = 0; i < 81; i++)
        {
            if (_powerup[i] > 0)
            {
                switch (_powerup[i])
                {
                    case 1:
                        // Bombs store the raw colour in chips, so it is passed without subtracting
                        // 1.
                        GetNewFire(i, chips[i]);
                        break;
                    case 2:
                        GetNewCrystal(i, chips[i]);
                        break;
                    case 3:
                        GetNewBook(i);
                        break;
                    default:
                        break;
                }
            }

        }
        // bottles is per column, so each bottle is drawn on the top-row cell whose index equals
        // its column. For example, bottles[5] draws on cell 5, whatever row it was clicked on.
        for (int i = 0; i < 9; i++)
        {
            if (bottles[i] > 0)
            {
                int j = i;
                GetNewMission(i);
            }
        }
    }

    /// <summary>
    /// Builds the 81 slots row by row. Row i, column j goes to local position (0.8 j, -0.8 i) and
    /// is named 9 i + j, so row 2, column 4 sits at (3.2, -1.6) named 22. A second call would throw
    /// on duplicate SlotList keys.
    /// </summary>
    void GenerateSlot()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                int ofy = i;
                int ofx = j;
                Vector3 pos = new Vector3();
                pos.y = -(slotoffset) * ofy;
                pos.x = (slotoffset) * ofx;
                GameObject Go_Slot = ContainItemMap.main.GetItem("Slot");
                // Passing false for worldPositionStays makes the local position set next relative
                // to parentItems.
                Go_Slot.transform.SetParent(parentItems, false);
                Go_Slot.transform.localPosition = pos;
                Go_Slot.name = (9 * ofy + ofx).ToString();
                SlotList.Add(Go_Slot.name, Go_Slot);
            }
        }
    }

}
