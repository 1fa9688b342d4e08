/*
 * Cuts icon sheets into per-type sprite lists and loads a few named UI sprites from Resources,
 * then serves both by index or key for the rest of the session. Start keeps one persistent
 * instance and calls init once. init starts one coroutine per sheet and fills the three UI
 * dictionaries in the same call. Each coroutine appends cells to its type's list and reports the
 * running total to the Root_Page loading bar, so a sheet's list is complete only after its
 * coroutine has finished.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Preload : MonoBehaviour
{    

    /// <summary>
    /// Set by the first Preload whose Start runs and returned by getInstance; it stays null until
    /// then, so callers that run earlier get null.
    /// </summary>
    private static Preload instance;
    private Dictionary<string, Sprite> shortcut = new Dictionary<string, Sprite>();
    private Dictionary<string, Sprite> hero_ui_element = new Dictionary<string, Sprite>();
    private Dictionary<string, Sprite> item_ui_element = new Dictionary<string, Sprite>();

    /// <summary>
    /// Each public Sprite in these groups is set in the Inspector and marks a region of an icon
    /// sheet, and the Vector2 beside it is the pixel size of one cell; load_sprite cuts the region
    /// into cells of that size.
    /// </summary>
    public Sprite hero_icon;
    public Vector2 hero_icon_size;
    private Texture2D hero_texture;

    public Sprite material_icon;
    public Vector2 material_size;
    private Texture2D material_texture;

    public Sprite item_icon;
    public Vector2 item_size;
    private Texture2D item_texture;

    public Sprite fish_icon;
    public Vector2 fish_size;
    private Texture2D fish_texture;

    public Sprite totem_icon;
    public Vector2 totem_size;
    private Texture2D totem_texture;

    public Sprite skill_icon;
    public Vector2 skill_size;
    private Texture2D skill_texture;

    public Sprite hero_small_icon;
    public Vector2 hero_small_size;
    private Texture2D hero_small_texture;

    public Sprite hero_small_gay_icon;
    private Texture2D hero_small_gay_texture;

    public Sprite boss_icon;
    public Vector2 boss_icon_size;
    private Texture2D boss_icon_texture;

    public Sprite seed_icon;
    public Vector2 seed_icon_size;
    private Texture2D seed_icon_texture;

    public Sprite hero_gallery_icon;
    public Vector2 hero_gallery_icon_size;
    private Texture2D hero_gallery_icon_texture;

    public Sprite god_gallery_icon;
    public Vector2 god_gallery_icon_size;
    private Texture2D god_gallery_icon_texture;

    public Sprite boss_gallery_icon;
    public Vector2 boss_gallery_icon_size;
    private Texture2D boss_gallery_icon_texture;

    public Sprite mood_icon;
    public Vector2 mood_icon_size;
    private Texture2D mood_icon_texture;

    public Sprite GoldSprite;
    public Sprite DiamondSprite;
    public Sprite ExpSprite;
    public Sprite FaithSprite;

    public Sprite TribeBoomSprite;

    /// <summary>
    /// These two sprite collections are filled from the Inspector (or by other code) and are not
    /// sliced by load_sprite.
    /// </summary>
    public Sprite[] talent_sp;
    public List<Sprite> pvp_rank_icon_list = new List<Sprite>();

    private bool isInited;
    /// <summary>
    /// A total shared by every load_sprite coroutine, so it counts sprites across all sheets
    /// together, not per sheet.
    /// </summary>
    private int total_sp_count;
    private Root_Page root_page_mngr;

    /// <summary>
    /// One list per icon type, filled in reading order: for a sheet with col columns, the cell in
    /// row i and column j ends up at index i * col + j.
    /// </summary>
    private List<Sprite> TotemSprite_list = new List<Sprite>();
    private List<Sprite> MaterialSprite_list = new List<Sprite>();
    private List<Sprite> ItemSprite_list = new List<Sprite>();
    private List<Sprite> HeroSprite_list = new List<Sprite>();
    private List<Sprite> FishSprite_list = new List<Sprite>();
    private List<Sprite> SkillSprite_list = new List<Sprite>();
    private List<Sprite> HeroSmallSprite_list = new List<Sprite>();

    private List<Sprite> HeroSmallGaySprite_list = new List<Sprite>();
    private List<Sprite> BossIconSprite_list = new List<Sprite>();
    private List<Sprite> SeedIconSprite_list = new List<Sprite>();
    private List<Sprite> MoodIconSprite_list = new List<Sprite>();
    private List<Sprite> HeroGallery_list = new List<Sprite>();
    private List<Sprite> GodGallery_list = new List<Sprite>();
    private List<Sprite> BossGallery_list = new List<Sprite>();

    /// <summary>
    /// A second Preload loaded later, for example by returning to a scene that contains one,
    /// destroys its own GameObject so the persistent first instance stays the only one.
    /// </summary>
    void Start()
    {
        
        if (instance == null)
        {            
            DontDestroyOnLoad(gameObject);

            instance = this;

            init();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }    

    public static Preload getInstance()
    {
        return instance;
    }

    /// <summary>
    /// Must run only once because the dictionaries use Add, which throws on a duplicate key;
    /// isInited enforces this.
    /// </summary>
    private void init()
    {
        if (isInited)
        {
            return;
        }

        isInited = true;
        
        // An object named UI_Root with a Root_Page component must already exist in the scene, or
        // GetComponent is called on null and init stops here.
        root_page_mngr = GameObject.Find("UI_Root").GetComponent<Root_Page>();

        // Each coroutine runs until its first yield and then continues on later frames, so the
        // sheets are sliced in interleaved steps rather than one after another.
        StartCoroutine(load_sprite(Define.IconType.ICON_HERO, hero_texture, hero_icon, hero_icon_size));
        StartCoroutine(load_sprite(Define.IconType.ICON_MATERIAL, material_texture, material_icon, material_size));
        StartCoroutine(load_sprite(Define.IconType.ICON_ITEM, item_texture, item_icon, item_size));
        StartCoroutine(load_sprite(Define.IconType.ICON_FISH, fish_texture, fish_icon, fish_size));
        StartCoroutine(load_sprite(Define.IconType.ICON_TOTEM, totem_texture, totem_icon, totem_size));
        StartCoroutine(load_sprite(Define.IconType.ICON_SKILL, skill_texture, skill_icon, skill_size));
        StartCoroutine(load_sprite(Define.IconType.ICON_SAMLL_HERO, hero_small_texture, hero_small_icon, hero_small_size));
        // The small hero sheet variant is cut with the same cell size as the small hero sheet, so
        // both sheets must use matching cell dimensions.
        StartCoroutine(load_sprite(Define.IconType.ICON_SAMLL_HERO_GAY, hero_small_gay_texture, hero_small_gay_icon, hero_small_size));
        StartCoroutine(load_sprite(Define.IconType.ICON_BOSS, boss_icon_texture, boss_icon, boss_icon_size));
        StartCoroutine(load_sprite(Define.IconType.ICON_SEED, seed_icon_texture, seed_icon, seed_icon_size));

        StartCoroutine(load_sprite(Define.IconType.ICON_MOOD, mood_icon_texture, mood_icon, mood_icon_size));
        StartCoroutine(load_sprite(Define.IconType.GALLERY_HERO, hero_gallery_icon_texture, hero_gallery_icon, hero_gallery_icon_size));
        StartCoroutine(load_sprite(Define.IconType.GALLERY_GOD, god_gallery_icon_texture, god_gallery_icon, god_gallery_icon_size));
        StartCoroutine(load_sprite(Define.IconType.GALLERY_BOSS, boss_gallery_icon_texture, boss_gallery_icon, boss_gallery_icon_size));

        // Runs at once, before any sheet is sliced, because every coroutine yields before its
        // first cut.
        preload_ui_spirite();
    }

    /// <summary>
    /// Cuts one sheet region into a grid of icon_size cells, adds each cell as a new sprite to the
    /// list matching type, and updates the loading bar after each sprite.
    /// </summary>
    private System.Collections.IEnumerator load_sprite(Define.IconType type, Texture2D texture, Sprite texture_region, Vector2 icon_size)
    {
        // Waits one frame so that init can finish, including loading the UI sprites, before any
        // slicing starts.
        yield return null;

        texture = texture_region.texture;
        Rect texture_rect = texture_region.textureRect;
        // The grid size is the region size divided by the cell size, rounded to the nearest whole
        // number. For example, a 260 x 130 region with 64 x 64 cells gives col = round(4.06) = 4
        // and row = round(2.03) = 2, so 8 icons.
        int row = Mathf.RoundToInt(texture_region.rect.height / icon_size.y);
        int col = Mathf.RoundToInt(texture_region.rect.width / icon_size.x);
        int count = 0;
        int iconMaxCount = row * col;
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                if (count < iconMaxCount)
                {
                    int speCount = 1;
                    // Cells are separated by a 1-pixel gap, and rows are counted down from the
                    // region's top edge. In the example above, cell i = 1, j = 2 starts at x =
                    // xMin + 128 + 2 and y = yMax - 128 - 1, and lands at list index 1 * 4 + 2 =
                    // 6.
                    Rect rect = new Rect(texture_rect.xMin + icon_size.x * j + (j * speCount), texture_rect.yMax - icon_size.y * (i + 1) - (i * speCount), icon_size.x, icon_size.y);

                    // The sprite shares the sheet's texture, with a centred pivot and the default
                    // pixels-per-unit.
                    Sprite s = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
                    
                    count++;
                    switch (type)
                    {
                        case Define.IconType.ICON_HERO:
                            HeroSprite_list.Add(s);
                            break;

                        case Define.IconType.ICON_MATERIAL:

                            MaterialSprite_list.Add(s);
                            break;

                        case Define.IconType.ICON_ITEM:
                            ItemSprite_list.Add(s);
                            break;

                        case Define.IconType.ICON_FISH:

                            FishSprite_list.Add(s);
                            break;

                        case Define.IconType.ICON_TOTEM:

                            TotemSprite_list.Add(s);
                            break;

                        case Define.IconType.ICON_SKILL:
                            SkillSprite_list.Add(s);
                            break;
                        case Define.IconType.ICON_SAMLL_HERO:
                            HeroSmallSprite_list.Add(s);
                            break;
                        case Define.IconType.ICON_SAMLL_HERO_GAY:
                            HeroSmallGaySprite_list.Add(s);
                            break;
                            
                        case Define.IconType.ICON_BOSS:
                            BossIconSprite_list.Add(s);
                            break;
                        case Define.IconType.ICON_SEED:
                            SeedIconSprite_list.Add(s);
                            break;
                        case Define.IconType.ICON_MOOD:
                            MoodIconSprite_list.Add(s);
                            break;
                        case Define.IconType.GALLERY_HERO:
                            HeroGallery_list.Add(s);
                            break;
                        case Define.IconType.GALLERY_GOD:
                            GodGallery_list.Add(s);
                            break;
                        case Define.IconType.GALLERY_BOSS:
                            BossGallery_list.Add(s);
                            break;
                    }
                    
                    // The loading bar receives the total number of sprites cut from all sheets so
                    // far, not this sheet's own count.
                    total_sp_count++;
                    root_page_mngr.update_loading_bar(total_sp_count);

                    // Because the counter is shared, all running coroutines together pause once
                    // per 15 sprites, which spreads the work over frames.
                    if (total_sp_count % 15 == 0)
                    {
                        yield return null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns null for a type that has no case here. An index beyond the list's current size
    /// throws ArgumentOutOfRangeException, which can also happen while that sheet is still being
    /// sliced.
    /// </summary>
    public Sprite getIconSpriteByIndext(Define.IconType type, int icon_indext)
    {
        Sprite result = null;
        switch (type)
        {
            case Define.IconType.ICON_HERO:
                result = HeroSprite_list[icon_indext];
                break;

            case Define.IconType.ICON_MATERIAL:

                result = MaterialSprite_list[icon_indext];
                break;

            case Define.IconType.ICON_ITEM:
                result = ItemSprite_list[icon_indext];
                break;

            case Define.IconType.ICON_FISH:

                result = FishSprite_list[icon_indext];
                break;

            case Define.IconType.ICON_TOTEM:

                result = TotemSprite_list[icon_indext];
                break;

            case Define.IconType.ICON_SKILL:

                result = SkillSprite_list[icon_indext];
                break;
            case Define.IconType.ICON_SAMLL_HERO:
                result = HeroSmallSprite_list[icon_indext];
                break;
            case Define.IconType.ICON_SAMLL_HERO_GAY:
                result = HeroSmallGaySprite_list[icon_indext];
                break;

            case Define.IconType.ICON_BOSS:
                result = BossIconSprite_list[icon_indext];
                break;
            case Define.IconType.ICON_SEED:
                result = SeedIconSprite_list[icon_indext];
                break;
            case Define.IconType.ICON_MOOD:
                result = MoodIconSprite_list[icon_indext];
                break;

            case Define.IconType.GALLERY_HERO:
                result = HeroGallery_list[icon_indext];
                break;
            case Define.IconType.GALLERY_GOD :
                result = GodGallery_list[icon_indext];
                break;
            case Define.IconType.GALLERY_BOSS:
                result = BossGallery_list[icon_indext];
                break;

        }
        return result;
    }

    private void preload_ui_spirite()
    {
        preload_shortcut();
        preload_hero_ui_element();
        preload_item_ui_element();
    }

    /// <summary>
    /// Loads five highlight and five lowlight shortcut sprites, keyed shortcut_highlight_0 to 4 and
    /// shortcut_lowlight_0 to 4, from the ShortCut subfolder.
    /// </summary>
    private void preload_shortcut()
    {
        for (int i = 0; i < 5; i++)
        {
            string key = "shortcut_highlight_" + i;
            shortcut.Add(key, get_ui_sprite_by_file_path(Define.UI_icon_path + "ShortCut/" + key));

            key = "shortcut_lowlight_" + i;
            shortcut.Add(key, get_ui_sprite_by_file_path(Define.UI_icon_path + "ShortCut/" + key));
        }
    }

    /// <summary>
    /// The numbered frames run from 0 to 4, so callers building a key such as "frame_" + rank need
    /// a rank in that range.
    /// </summary>
    private void preload_hero_ui_element()
    {
        hero_ui_element.Add("frame_common", get_ui_sprite_by_file_path(Define.UI_icon_path + "Hero/frame_common"));
        hero_ui_element.Add("frame_common_highlight", get_ui_sprite_by_file_path(Define.UI_icon_path + "Hero/frame_common_highlight"));
        hero_ui_element.Add("hero_blank", get_ui_sprite_by_file_path(Define.UI_icon_path + "Hero/hero_blank"));
        hero_ui_element.Add("hero_blank_dark", get_ui_sprite_by_file_path(Define.UI_icon_path + "Hero/hero_blank_dark"));

        for(int i = 0; i < 5; i++)
        {
            hero_ui_element.Add("frame_" + i, get_ui_sprite_by_file_path(Define.UI_icon_path + "Hero/frame_" + i));
            hero_ui_element.Add("frame_highlight_" + i, get_ui_sprite_by_file_path(Define.UI_icon_path + "Hero/frame_highlight_" + i));
            hero_ui_element.Add("frame_lowlight_" + i, get_ui_sprite_by_file_path(Define.UI_icon_path + "Hero/frame_lowlight_" + i));
        }        
    }

    /// <summary>
    /// These item sprites load from the UI icon folder itself, not from a subfolder.
    /// </summary>
    private void preload_item_ui_element()
    {
        item_ui_element.Add("item_blank", get_ui_sprite_by_file_path(Define.UI_icon_path + "item_blank"));
        item_ui_element.Add("item_plus", get_ui_sprite_by_file_path(Define.UI_icon_path + "item_plus"));
        item_ui_element.Add("item_cover_highlight", get_ui_sprite_by_file_path(Define.UI_icon_path + "item_cover_highlight"));
        item_ui_element.Add("item_cover_lowlight", get_ui_sprite_by_file_path(Define.UI_icon_path + "item_cover_lowlight"));
        item_ui_element.Add("item_lock", get_ui_sprite_by_file_path(Define.UI_icon_path + "item_lock"));

    }

    

    /// <summary>
    /// Each resource must be a prefab with a SpriteRenderer, and the method returns that renderer's
    /// sprite. A missing path makes Resources.Load return null, and the next line then throws.
    /// </summary>
    private Sprite get_ui_sprite_by_file_path(string file_path)
    {
        GameObject go_res = Resources.Load(file_path) as GameObject;

        Sprite sp = go_res.GetComponent<SpriteRenderer>().sprite;
        return sp;
    }

    /// <summary>
    /// This and the two getters below use the dictionary indexer, so an unknown key throws
    /// KeyNotFoundException.
    /// </summary>
    public Sprite get_shortcut_sprite(string key)
    {
        return shortcut[key];
    }

    public Sprite get_hero_ui_element_sprite(string key)
    {
        return hero_ui_element[key];
    }

    public Sprite get_item_ui_element_sprite(string key)
    {
        return item_ui_element[key];
    }

    public Sprite get_talent_sp(int index)
    {
        return talent_sp[index];
    }
}
