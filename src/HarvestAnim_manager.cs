/*
 * Plays a harvest reveal. init takes a '|'-separated list of harvested entries, lays out their
 * target positions in a centred four-column grid and resets state. The first click on the
 * FanshuAnim target then starts a coroutine that spawns one harverAnim_element per entry at
 * intervals. Later clicks shorten the interval, and each element reports back through
 * move_end_callback; once every element has arrived, a click closes the panel through bg_onclick,
 * which destroys the elements and can advance FieldTutoral steps. Each spawn also pulses
 * FanshuAnim_tf and plays the harvest sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class HarvestAnim_manager : MonoBehaviour
{
    public Text CountText;
    public Transform FanshuAnim_tf;
    public UGUISpriteAnimation FanshuAnim;
    public UGUISpriteAnimation QipaoAnim;
    public float fanshu_zoom_a_time = 0.1f;
    public float fanshu_zoom_b_time = 0.1f;
    public float light_rotate_time = 0.5f;

    private int count;
    private int poped_count;
    /// <summary>
    /// Entries from the last init, each starting with two '_'-separated integers.
    /// </summary>
    private string[] current_h = new string[] { };
    private int current_index;
    private bool has_first_pop = false;
    private bool is_pop_ended = false;
    public Vector2 contaner_start_pos;
    public Vector2 contaner_end_pos;
    private GameObject harvers_anim_element;
    /// <summary>
    /// pop_items reads this at every wait, so a change takes effect from the next spawn.
    /// </summary>
    private float pop_intervals = 0.5f;
    private List<harverAnim_element> item_anim_list = new List<harverAnim_element>();
    private List<Vector2> pos_list = new List<Vector2>();


    void Awake()
    {
        
    }
    void Start()
    {
        QipaoAnim.gameObject.SetActive(false);
        CountText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys the elements from any previous run before parsing, so init can be called again on
    /// the same panel. Passing tongji as true skips the daily and permanent harvest task counts.
    /// </summary>
    public void init(string h,bool tongji = false)
    {
        for (int i = 0; i < item_anim_list.Count; i++)
        {
            GameObject.Destroy(item_anim_list[i].gameObject);
        }
        item_anim_list.Clear();
        gameObject.SetActive(true);
        current_h = h.Split(new char[] { '|' });
        count = current_h.Length;
        poped_count = 0;
        calculate_pop_position();

        current_index = 0;
        
        if (!tongji)
        {
            Game_Data.save_daliytask(Define.DaliyTaskType.kHarvest, 1);
            Game_Data.save_foevertask(Define.ForEverTaskType.kHarvest, 1);
        }
        pop_intervals = 0.5f; 
        has_first_pop = false;
        is_pop_ended = false;
    }

    /// <summary>
    /// Before the first pop, starts pop_items at 0.5 s; while popping, drops the interval to 0.1 s;
    /// after all elements have arrived, closes the panel like bg_onclick.
    /// </summary>
    public void fanshu_onclik()
    {
        if (is_pop_ended)
        {
            bg_onclick();
            return;
        }
        if (!has_first_pop)
        {
            pop_intervals = 0.5f;
            StartCoroutine(pop_items());
        }
        else
        {            
            pop_intervals = 0.1f;
        }
    }

    /// <summary>
    /// Spawns count elements. has_first_pop is set at once, so later clicks only speed up this
    /// coroutine instead of starting a second one.
    /// </summary>
    IEnumerator pop_items()
    {
        has_first_pop = true;

        for (int i = 0; i < count; i++)
        {
            do_harves();
            fanshu_zoom_a();
            Audio_manager.Ins().play_harvest_sound();
            yield return new WaitForSeconds(pop_intervals);
        }
    }

    void calculate_pop_position()
    {
        //获得行数 row_amount
        pos_list.Clear();
        // The row count rounds up, so 6 entries make 2 rows. Rows are 170 apart, and the top row
        // sits at (rows-1)*85, which centres the grid vertically.
        int row_amount = (count + 3) / 4;
        int row = (row_amount - 1) * 85;
        int count_four = count / 4 * 4;
        int remain = count % 4;
        for (int i = 0; i < count; i++)
        {           
            if (i < count_four)
            {
                pos_list.Add(new Vector2(i % 4 * 140 - 210, -i / 4 * 170 + row));
            }
            else
            {
                // Full rows use x values -210, -70, 70 and 210, and the last partial row is
                // centred. With 6 entries, remain is 2, so entries 4 and 5 land at x -70 and 70
                // with y -85, while the first row is at y 85.
                pos_list.Add(new Vector2(i % 4 * 140 - 70 * (remain - 1), -(i / 4) * 170 + row));
            }
        }
    }

    /// <summary>
    /// Closes only after all elements have arrived; earlier clicks just speed up popping.
    /// </summary>
    public void bg_onclick()
    {
        if (is_pop_ended)
        {
            for (int i = 0; i < item_anim_list.Count; i++)
            {
                GameObject.Destroy(item_anim_list[i].gameObject);
            }
            item_anim_list.Clear();
            gameObject.SetActive(false);
            if (!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.FieldTutoral))
            {
                // FieldTutoral step 9 opens Op_Menu, and step 13 opens hero information for the
                // hero at the last sorted index.
                if (TutoralManager.getInstance().currentStep == 9)
                {
                    Define.UI_Root_mngr.switch_to_submenu(Define.UI_submenu.Op_Menu, true);
                    TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);
                }

                if (TutoralManager.getInstance().currentStep == 13)
                {
                    Game_Data.sort_hero_list(false);
                    var count = Game_Data.heroes.Count;
                    var hero = Game_Data.heroes[Game_Data.sorted_hero_index[count - 1]];
                    var res = Define.UI_Root_mngr.switch_to_submenu_and_get_menu_manager<Hero_information_manager>(Define.UI_submenu.Hero_Information_Menu);
                    res.init_menu(hero);

                    TutoralManager.getInstance().Next(Define.Tutoral_Type.FieldTutoral);
                }
            }
        }
        else
        {
            pop_intervals = 0.1f;
        }
    }
    /// <summary>
    /// Reads the entry at current_index. init_contaner uses current_index for the grid position, so
    /// the increment has to come after that call.
    /// </summary>
    void do_harves()
    {
        if (current_index < current_h.Length)
        {
            string element = current_h[current_index];
            string[] element_array = element.Split('_');
            int type = int.Parse(element_array[0]);
            int item_type = int.Parse(element_array[1]);

            init_contaner(type, item_type, element);

            current_index++;
        }
        else
        {

        }
    }

    void init_contaner(int type, int item_type, string _info)
    {
        // The prefab is loaded once and then cached.
        if (harvers_anim_element == null)
            harvers_anim_element = Resources.Load("Prefabs/UI/Animations/harver_anim_element") as GameObject;
        GameObject go = GameObject.Instantiate(harvers_anim_element);
        harverAnim_element ha = go.GetComponent<harverAnim_element>();

        ha.init_contaner(pos_list[current_index],type, item_type, _info);
        ha.transform.SetParent(transform);
        // Each element starts at contaner_start_pos with zero scale, and its target position comes
        // from pos_list.
        ha.transform.localPosition = contaner_start_pos;
        ha.transform.localScale = new Vector3(0, 0, 1);
        ha.transform.localRotation = new Quaternion(0, -90, 0, 0);

        ha.movend = move_end_callback;
        ha.element_index = item_anim_list.Count;
        item_anim_list.Add(ha);

    }

    /// <summary>
    /// Counts arrivals; is_pop_ended becomes true once every spawned element has reported.
    /// </summary>
    void move_end_callback()
    {
        poped_count++;
        if (poped_count >= count)
            is_pop_ended = true;
    }
    void fadein_end()
    {
    }


    void fanshu_zoom_a()
    {
        // Kills any running scale tween so that rapid pops restart the pulse, which goes up to 1.2
        // and back to 1.
        FanshuAnim_tf.DOKill(false);
        FanshuAnim_tf.DOScale(1.2f, fanshu_zoom_a_time).OnComplete(fanshu_zoom_b);
    }

    void fanshu_zoom_b()
    {
        FanshuAnim_tf.DOScale(1f, fanshu_zoom_b_time);
    }

    void play_star()
    {
    }

    void qipao_anim_end()
    {
    }
}
