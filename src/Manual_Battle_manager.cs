/*
 * Runs the manual rhythm mode of a battle: on a fixed beat clock it spawns groups of note objects
 * from note_book and rhythm_book, slides them right toward a hit point at x 175, and grades
 * presses against the front note. Hits raise combo_count and fever_power_count, misses reset the
 * combo, and panel_mngr is asked to redraw after each change. A combo of 20 or more counts as
 * fever, which changes the audio, the screen flash and which tunes are picked. Update drives the
 * clock and the movement, the public methods take button presses, and OnEnable resets state on
 * each activation. It also handles pausing, the win and lose layers, a rolling info text and a
 * rewarded-ad button that revives units.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Manual_Battle_manager : MonoBehaviour {

  /// <summary>
  /// Indexed by the pressed button index, so it needs one clip for every index note_btn_pressed can
  /// receive.
  /// </summary>
  public  AudioClip[]note_clip;
  public AudioClip[] player_fever_clip;
  public AudioClip[] computer_fever_clip;

  public Manual_Panel_manager panel_mngr;

  public Transform up_panel_trans;
  public Transform panel_trans;

  public Transform note_stripe_trans;
  public Transform note_container_trans;

  public UGUISpriteAnimation cursor_animation;
  public Image screen_effect_img;

  public Battle_manager battle_mngr;

  public GameObject pause_menu;

  public Text info_text;
  public GameObject ad_btn;

  // combo數, fever 條, 神力間格, 現在拍子
  private int combo_count;
  /// <summary>
  /// Filled by graded hits (10, 5 or 3) and add_fever, spent 100 at a time by god_btn_pressed;
  /// combo_complete clamps it to 300.
  /// </summary>
  private int fever_power_count;
  private int current_group_index;
  private int current_note_index;
  private int current_tune_index;
  private int total_beats;
  /// <summary>
  /// Beat ticks left before the next group may spawn; each spawn adds that group's full length in
  /// ticks.
  /// </summary>
  private int remain_beats;
  /// <summary>
  /// Reset at each spawn so try_bass plays its clip once per group, on the first hit or when the
  /// lead note reaches x 100.
  /// </summary>
  private bool first_note_passed;
  /// <summary>
  /// Cleared by clear_all_notes, which stops spawning until god_btn_pressed sets it again.
  /// </summary>
  private bool need_new_notes = true;
  private int group_notes_count;

  /// <summary>
  /// About 0.1304 seconds per tick; note spacing and spawn distance are both counted in these
  /// ticks.
  /// </summary>
  private float one_beat_time = 60f / 115f / 4f;
  /// <summary>
  /// Negative, so the subtraction in move_note_obj moves notes right at 600 units per second.
  /// </summary>
  private float note_move_speed = -600f;
  /// <summary>
  /// Starts at one full tick, so the first beat fires one tick after a reset.
  /// </summary>
  private float current_beat_timer = 60f / 115f / 4f;

  /// <summary>
  /// Filled in Awake; the list position matches the button index a note expects.
  /// </summary>
  private List<GameObject> note_element_list = new List<GameObject>();
  /// <summary>
  /// Enqueued in spawn order with each later note placed further left, so Peek gives the note
  /// furthest right.
  /// </summary>
  private Queue<Note> note_queue = new Queue<Note>();
  /// <summary>
  /// A random ordering of 0 to 3 from new_magic; note_book symbols pass through it to pick the
  /// button and prefab.
  /// </summary>
  private List<int> magic_list = new List<int>();
  /// <summary>
  /// Nine groups of ten tunes; each value is a note symbol 0 to 3 that is mapped through
  /// magic_list.
  /// </summary>
  private List<List<List<int>>> note_book = new List<List<List<int>>>(){
    #region 音律資料
    new List<List<int>>{
      new List<int> {0,0,0,0},
      new List<int> {0,0,2,0},

      new List<int> {0,0,0,0,0},
      new List<int> {0,0,3,0,0},

      new List<int> {0,0,0,0,0,0},
      new List<int> {0,0,1,0,0,2},

      new List<int> {0,3,0,0,3,3,2},
      new List<int> {0,3,3,3,0,0,2},

      new List<int> {0,0,3,0,2,0,3,0,1},
      new List<int> {0,3,3,0,3,0,0,2,1}
    },

    new List<List<int>>{
      new List<int> {0,0,3,1},
      new List<int> {0,0,2,0},

      new List<int> {0,0,0,2,0},
      new List<int> {0,2,0,1,0},

      new List<int> {0,0,2,0,0,1},
      new List<int> {0,3,0,0,1,2},

      new List<int> {0,2,0,0,0,1,2},
      new List<int> {0,0,1,2,0,0,3},

      new List<int> {0,0,0,1,2,0,0,0},
      new List<int> {0,0,0,1,2,0,0,0}
    },

    new List<List<int>>{
      new List<int> {3,3,0,3},
      new List<int> {0,3,3,3},

      new List<int> {3,3,0,1,0},
      new List<int> {0,3,0,1,0},

      new List<int> {2,2,3,0,0,0},
      new List<int> {0,3,3,2,1,0},

      new List<int> {3,3,2,1,0,0,0},
      new List<int> {2,1,0,0,0,2,2},

      new List<int> {1,0,0,0,2,3,0,3},
      new List<int> {1,0,0,0,2,3,0,3}
    },

    new List<List<int>>{
      new List<int> {1,3,0,0},
      new List<int> {1,0,3,0},

      new List<int> {0,3,3,0,0},
      new List<int> {3,0,0,2,0},

      new List<int> {1,2,2,3,3,0},
      new List<int> {3,0,0,3,2,3},

      new List<int> {2,3,2,2,0,3,3},
      new List<int> {2,0,3,3,0,2,2},

      new List<int> {0,2,2,3,1,2,0,3},
      new List<int> {0,2,2,3,1,2,0,3}
    },

    new List<List<int>>{
      new List<int> {2,0,0,3},
      new List<int> {2,3,0,0},

      new List<int> {2,0,0,0,1},
      new List<int> {2,2,2,3,0},

      new List<int> {0,2,3,3,0,0},
      new List<int> {3,3,2,0,0,0},

      new List<int> {3,3,0,2,0,1,2},
      new List<int> {0,3,3,0,0,3,0},

      new List<int> {2,2,2,0,3,3,0,0},
      new List<int> {2,2,2,0,3,3,0,0}
    },

    new List<List<int>>{
      new List<int> {1,0,0,2},
      new List<int> {1,2,0,0},

      new List<int> {1,1,0,0,0},
      new List<int> {0,2,0,0,3},

      new List<int> {0,0,3,3,3,1},
      new List<int> {0,0,0,3,2,3},

      new List<int> {0,2,2,0,3,3,0},
      new List<int> {2,2,0,3,3,0,3},

      new List<int> {0,2,3,2,1,0,0,0},
      new List<int> {0,2,3,2,1,0,0,0}
    },

    new List<List<int>>{
      new List<int> {0,2,2,0},
      new List<int> {2,2,0,3},

      new List<int> {2,2,3,0,0},
      new List<int> {3,3,0,2,3},

      new List<int> {1,0,0,3,3,0},
      new List<int> {3,2,3,0,0,2},

      new List<int> {0,0,0,2,2,2,1},
      new List<int> {0,2,0,1,2,2,2},

      new List<int> {2,2,0,0,2,2,2,2},
      new List<int> {2,2,0,0,2,2,2,2}
    },

    new List<List<int>>{
      new List<int> {1,0,0,2},
      new List<int> {3,0,0,1},

      new List<int> {2,0,0,3,0},
      new List<int> {3,3,3,0,0},

      new List<int> {3,0,0,1,3,1},
      new List<int> {0,0,0,3,1,0},

      new List<int> {1,0,3,0,2,2,3},
      new List<int> {0,0,2,2,2,1,2},

      new List<int> {0,1,2,2,2,0,3,3},
      new List<int> {0,1,2,2,2,0,3,3}
    },

    new List<List<int>>{
      new List<int> {3,2,0,0},
      new List<int> {0,2,0,0},

      new List<int> {1,2,2,2,0},
      new List<int> {0,0,3,2,1},

      new List<int> {0,2,2,3,2,1},
      new List<int> {1,0,0,0,3,0},

      new List<int> {0,3,0,2,0,1,2},
      new List<int> {2,3,2,0,3,3,0},

      new List<int> {2,0,3,3,0,2,2,0},
      new List<int> {2,0,3,3,0,2,2,0}
    }
    #endregion
  };
  /// <summary>
  /// Same shape as note_book and read with the same indexes; each value is the gap in ticks after
  /// the matching note, so each list needs at least as many entries as its note list.
  /// </summary>
  private List<List<List<int>>> rhythm_book = new List<List<List<int>>>{
    #region 音律長度資料
    new List<List<int>>{
      new List<int> {4,4,4,4},
      new List<int> {4,4,4,4},

      new List<int> {4,4,2,2,4},
      new List<int> {2,4,4,2,4},

      new List<int> {2,2,4,2,2,4},
      new List<int> {2,4,6,2,2,4},

      new List<int> {4,2,4,2,2,2,4},
      new List<int> {3,1,2,4,2,4,4},

      new List<int> {2,2,2,2,2,2,2,2,4},
      new List<int> {2,2,2,2,2,2,2,2,4}
    },

    new List<List<int>>{
      new List<int> {2,4,6,4},
      new List<int> {2,4,4,6},

      new List<int> {4,2,2,2,6},
      new List<int> {2,4,2,4,4},

      new List<int> {4,2,2,2,2,4},
      new List<int> {2,4,4,2,2,2},

      new List<int> {4,2,2,2,2,2,2},
      new List<int> {2,2,2,2,2,2,4},

      new List<int> {2,2,2,2,2,2,2,2},
      new List<int> {2,2,2,2,2,2,2,2}
    },

    new List<List<int>>{
      new List<int> {4,2,4,6},
      new List<int> {4,4,2,6},

      new List<int> {2,2,4,2,6},
      new List<int> {4,2,2,4,4},

      new List<int> {2,2,4,2,2,4},
      new List<int> {4,2,2,2,2,4},

      new List<int> {2,2,2,2,2,2,4},
      new List<int> {2,2,2,2,4,2,2},

      new List<int> {2,2,2,2,2,2,2,2},
      new List<int> {2,2,2,2,2,2,2,2}
    },

    new List<List<int>>{
      new List<int> {4,2,4,6},
      new List<int> {2,4,4,6},

      new List<int> {2,2,2,4,4},
      new List<int> {2,4,2,4,4},

      new List<int> {4,2,2,2,2,4},
      new List<int> {2,2,4,2,2,4},

      new List<int> {2,2,4,2,2,2,2},
      new List<int> {2,2,2,2,4,2,2},

      new List<int> {2,2,2,2,2,2,2,2},
      new List<int> {2,2,2,2,2,2,2,2}
    },

    new List<List<int>>{
      new List<int> {2,2,2,6},
      new List<int> {2,2,2,6},

      new List<int> {4,2,2,2,4},
      new List<int> {2,2,2,4,4},

      new List<int> {4,2,2,2,2,4},
      new List<int> {2,2,2,4,2,4},

      new List<int> {2,2,4,2,2,2,2},
      new List<int> {2,2,2,4,2,2,2},

      new List<int> {2,2,2,2,2,2,2,2},
      new List<int> {2,2,2,2,2,2,2,2}
    },

    new List<List<int>>{
      new List<int> {2,4,4,6},
      new List<int> {2,4,4,6},

      new List<int> {4,2,4,2,4},
      new List<int> {4,2,2,2,4},

      new List<int> {4,2,2,2,2,4},
      new List<int> {4,2,4,2,2,2},

      new List<int> {2,2,2,2,2,2,4},
      new List<int> {4,2,2,2,2,2,2},

      new List<int> {2,2,2,2,2,2,2,2},
      new List<int> {2,2,2,2,2,2,2,2}
    },

    new List<List<int>>{
      new List<int> {2,4,4,6},
      new List<int> {2,4,4,6},

      new List<int> {4,4,2,2,4},
      new List<int> {2,2,4,2,4},

      new List<int> {2,2,4,2,2,4},
      new List<int> {2,2,2,4,2,4},

      new List<int> {2,4,2,2,2,2,2},
      new List<int> {4,2,2,2,2,2,2},

      new List<int> {2,2,2,2,2,2,2,2},
      new List<int> {2,2,2,2,2,2,2,2}
    },

    new List<List<int>>{
      new List<int> {4,2,4,6},
      new List<int> {2,4,4,6},

      new List<int> {2,2,4,2,4},
      new List<int> {4,4,2,2,4},

      new List<int> {2,4,4,2,2,2},
      new List<int> {2,2,2,2,4,4},

      new List<int> {4,2,2,2,2,2,2},
      new List<int> {4,2,2,2,2,2,2},

      new List<int> {2,2,2,2,2,2,2,2},
      new List<int> {2,2,2,2,2,2,2,2}
    },

    new List<List<int>>{
      new List<int> {2,4,4,6},
      new List<int> {4,2,4,4},

      new List<int> {4,2,2,2,4},
      new List<int> {4,4,2,2,4},

      new List<int> {2,2,2,4,2,4},
      new List<int> {4,2,2,2,2,4},

      new List<int> {2,2,4,2,2,2,2},
      new List<int> {2,2,2,2,2,2,4},

      new List<int> {2,2,2,2,2,2,2,2},
      new List<int> {2,2,2,2,2,2,2,2}
    }
    #endregion
  };
  private float last_time_scale = 1f;
  private void Awake()
  {

    cursor_animation.gameObject.SetActive(false);

    //讀入四個音符圖示
    for (int i = 0;i<4;i++)
    {
      // Loads note_0 to note_3 in order, so element i is the prefab for button i.
      note_element_list.Add(
        Resources.Load("Prefabs/UI/Manual_Control/note_"+i.ToString()) as GameObject
        );
    }

    Boss_Lose_Layer.SetActive(false);
    Boss_Win_Layer.SetActive(false);
        
  }
  void OnEnable()
  {

    // Runs on every activation, so re-enabling the object restarts the battle state from zero.
    reset_all_data();

    panel_mngr.reset_panel_layout();
    panel_mngr.refresh_all_ui();
  }
  public void battle_again()
  {
    // Reuses the activation path instead of toggling the object.
    OnEnable();
  }
  private void reset_all_data()
  {

    current_beat_timer = one_beat_time;

    combo_count = 0;
    fever_power_count = 0;
    // Integer Range excludes the upper bound, so this yields 0 to 8, one per group in note_book.
    current_group_index = UnityEngine.Random.Range(0, 9);
    current_note_index = 0;
    current_tune_index = 0;
    total_beats = 0;
    // 28 ticks, about 3.65 seconds, before the first group spawns.
    remain_beats = 28;
    need_new_notes = true;
    group_notes_count = 0;

    //info _說明文字框
    info_text.text = "";
    // Cleared with the text so the stored lengths keep matching what show_text trims.
    text_length.Clear();

    ad_btn.SetActive(false);

  }
  void Update()
  {

    //若只是營造很多攻擊的假象，則暫時不接受任何玩家控制
    if (Define.is_god_releasing_skill)
      return;

    //每一拍的循環，deltatime為每一幀畫面渲染的時間 count down
    var next_beat = false;
    // Returning early above also freezes this timer while a god skill plays.
    current_beat_timer -= Time.deltaTime;

    if (current_beat_timer <= 0)
    {

      // Skipped at the 300 cap; combo_complete still refreshes then.
      if (fever_power_count < 300)
        panel_mngr.refresh_god();


      next_beat = true;
      // Adding the period instead of assigning it keeps any overshoot, so beats stay in step; at
      // most one beat fires per frame.
      current_beat_timer += one_beat_time;

      //螢幕特效圖
      screen_effect_img.enabled = false;

    }

    panel_mngr.refresh_power_bar();

    //#欄位顯示，每拍演奏的拍子 
    if (next_beat)
    {

      // The image is switched off at every beat and back on at even ones during fever, so it
      // blinks on for one tick and off for the next.
      if (is_fever() && total_beats % 2 == 0)
        screen_effect_img.enabled = true;

      total_beats++;
      remain_beats--;
      // If need_new_notes is false, remain_beats keeps falling below zero until god_btn_pressed
      // sets it to 8.
      if (remain_beats <= 0)
      {
        if (need_new_notes)
          get_new_note_group();
      }
    }
    //音符移動
    move_note_obj();
  }
  private void combo_complete()
  {

    combo_count++;
    if (combo_count > 99)
    {
      // Caps the combo at 99.
      combo_count = 99;
    }
    panel_mngr.refresh_combo_count();
    // Clamped here because add_fever and graded hits can push past 300 between calls.
    if (fever_power_count > 300)
    {
      fever_power_count = 300;
    }
    panel_mngr.refresh_god();


    // Checks equality so the fever track starts once, on the hit that reaches 20.
    if (combo_count == 20)
    {
      Audio_manager.Ins().set_battle_audio_clip("boss_fever", 0.5f);
    }

  }
  private void combo_miss()
  {

    combo_count = 0;
    panel_mngr.refresh_combo_count();
    panel_mngr.refresh_god();
    // Runs on every miss, so the normal track is requested even when fever was not active.
    Audio_manager.Ins().set_battle_audio_clip("boss_normal", 0.5f);

  }

  void move_note_obj()
  {

    foreach (Note n in note_queue)
    {
      float x = n.trans.localPosition.x;
      n.trans.localPosition = Common.set_v3(x - note_move_speed * Time.deltaTime, 335.0f, 0.0f);
    }

    if (note_queue.Count > 0)
    {
      float check_pos_x = note_queue.Peek().trans.localPosition.x;
      // From x 100 onward the bass clip plays even if the player has not hit the lead note.
      if (check_pos_x >= 100)
      {
        try_bass();
      }
      // 325 is 175 plus 150, the outer edge of the press window, so a note is missed as soon as it
      // can no longer be hit.
      if (check_pos_x > 325)
      {

        add_miss(Common.set_v3(275, 335, 0));
        Destroy(note_queue.Dequeue().obj);
        combo_miss();
      }
    }
  }
  private void try_bass()
  {
    
    if (!first_note_passed)
    {
      // Only tunes 3 and above have a bass clip, indexed from 0 at tune 3. The fever clip arrays
      // need at least 8 entries, because current_tune_index has already been advanced past the
      // spawned tune and can reach 10.
      if (current_tune_index >= 3)
      {
        if (is_fever())
          AudioSource.PlayClipAtPoint(player_fever_clip[current_tune_index - 3], 
            transform.localPosition, Define.SE_volume / 100f);
        else
          AudioSource.PlayClipAtPoint(computer_fever_clip[current_tune_index - 3], 
            transform.localPosition, Define.SE_volume / 100f);
      }
      first_note_passed = true;
    }
  }
  //取得新的音律
  private void get_new_note_group()
  {
    
    if (Game_Data.current_map_area.main_index > 0)
    {
      if (is_fever())
      {
        // In fever, once the tune index passes 8 a new group starts at tune 2, skipping the first
        // two tunes.
        if (current_tune_index > 8)
        {
          current_group_index = UnityEngine.Random.Range(0, 9);
          current_tune_index = 2;
        }
        if (current_tune_index == 6 || current_tune_index == 8)
        {
          // Range(0, 2) adds 0 or 1, so tune 6 may become 7 and tune 8 may become 9.
          current_tune_index += UnityEngine.Random.Range(0, 2);
        }
      }
      else
      {
        // Outside fever the index walks through all ten tunes before picking a new group.
        if (current_tune_index > 9)
        {
          current_group_index = UnityEngine.Random.Range(0, 9);
          current_tune_index = 0;
        }
      }
    }//每回合第一音律固定，利於學習音律
    else
    {
      // When main_index is 0 or below, every spawn uses the first tune.
      current_tune_index = 0;
    }
    current_group_index = 0;
    List<int> note_tmp = note_book[current_group_index][current_tune_index];
    List<int> rhythm_tmp = rhythm_book[current_group_index][current_tune_index];
    //生成音符
    int beat_count = 8;
    group_notes_count = note_tmp.Count;

    new_magic();
    for (int i = 0; i < group_notes_count; i++)
    {

      Note n = new Note();
      n.index = magic_list[note_tmp[i]];
      n.trans = create_one_note_trans(magic_list[note_tmp[i]]);
      // With beat_count 8 this gives -600 × 0.1304 × 8 + 175 ≈ -451, which at 600 units per second
      // reaches 175 after 8 ticks; a note at beat_count 12 starts near -764.
      n.trans.localPosition = Common.set_v3(note_move_speed * one_beat_time * beat_count + 175f, 335, 0);
      n.obj = n.trans.gameObject;

      beat_count += rhythm_tmp[i];
      note_queue.Enqueue(n);

    }
    // For rhythm {4,4,4,4}, beat_count ends at 8 + 16 = 24, so the next group spawns 24 ticks
    // later, 4 ticks after the last note reaches the hit point.
    remain_beats += beat_count;
    current_note_index = 0;
    current_tune_index++;
    first_note_passed = false;
  }
  //新產生的亂數
  private void new_magic()
  {
    
    // Draws a random remaining value until none are left, so each of 0 to 3 appears exactly once.
    magic_list.Clear();
    List<int> temp_magic = new List<int>() { 0, 1, 2, 3 };
    while (temp_magic.Count > 0)
    {
      int check = UnityEngine.Random.Range(0, temp_magic.Count);
      magic_list.Add(temp_magic[check]);
      temp_magic.RemoveAt(check);
    }
  }

  private Transform create_one_note_trans(int index)
  {

    var n_obj = Instantiate(note_element_list[index]) as GameObject;
    Transform n_trans = n_obj.transform;
    // Parenting to the container makes the localPosition values set by callers container-relative.
    n_trans.SetParent(note_container_trans);
    return n_obj.transform;
  }

  //UI運動效果
  public void switch_to_manual_battle_mode()
  {

    // Slides the top panel down and brings the note stripe to x 0 over 0.4 seconds;
    // switch_to_auto_battle_mode reverses both.
    up_panel_trans.DOLocalMoveY(490f, 0.4f);
    note_stripe_trans.DOLocalMoveX(0, 0.4f);

  }
  public void switch_to_auto_battle_mode()
  {

    up_panel_trans.DOLocalMoveY(690f, 0.4f);
    note_stripe_trans.DOLocalMoveX(-720f, 0.4f);
  }



  public bool is_fever()
  {
    return combo_count >= 20;
  }
  public int get_fever_count()
  {
    return fever_power_count;
  }
  public int get_combo_count()
  {
    return combo_count;
  }



  public void note_btn_pressed(int index)
  {
    if (!Define.has_call_back)
      return;

    // The sound plays before any checks, so every accepted press is audible even when it misses.
    AudioSource.PlayClipAtPoint(note_clip[index], transform.localPosition, 
      Define.SE_volume / 100f);

    if (note_queue.Count > 0)
    {
      var n = note_queue.Peek();
      var pos = n.trans.localPosition;

      //用175這個數字算是比較正中間
      float dif = Mathf.Abs(pos.x - 175.0f);
      // Only a front note within 150 of x 175 can be judged; otherwise the press is a miss and the
      // note stays in the queue.
      if (dif < 150)
      {

        // Same object as n, since Peek returned the front of the queue.
        var n_tmp = note_queue.Dequeue();
        if (index == n.index)
        {

          //準度機制
          if (dif < 30)
          {
            add_perfect();
            fever_power_count += 10;
          }
          else if (dif < 75)
          {
            add_good(n_tmp.trans.localPosition);
            fever_power_count += 5;
          }
          else
          {
            fever_power_count += 3;
          }

          //哪一個 note 被炸掉。 
          panel_mngr.lowlight_btn(index);
          try_bass();
          var obj = n_tmp.obj;
          var n_animation = obj.GetComponent<UGUISpriteAnimation>();
          n_animation.Play();
          // The hit note is destroyed when its animation ends rather than at once.
          n_animation.OnEnd = delegate
          {
            Destroy(obj);
          };

          combo_complete();



          //成就機制互動
          if (note_queue.Count <= 0)
          {

            // The last queued note was hit with a combo at least as long as the group, which holds
            // after hitting the whole group in a row.
            if (combo_count >= group_notes_count)
            {
              Define.UI_Root_mngr.battle_mngr.god_pet_attack(combo_count);
            }
          }
          return;
        }
        else
        {
          // A wrong button still uses up the note in the window.
          add_miss(n_tmp.trans.localPosition);
          Destroy(n_tmp.obj);
        }
      }
      else
      {
        n = note_queue.Peek();
        add_miss(n.trans.localPosition);
      }
    }
    // Reached on a wrong button, a press outside the window, or a press with no notes queued.
    combo_miss();
  }

  //新增完美提示
  void add_perfect()
  {

    GameObject perfect = Instantiate(Util.LoadPrefabFromResources("Prefabs/UI/Manual_Control/perfect")) as GameObject;
    perfect.transform.SetParent(note_container_trans);
    perfect.transform.localPosition = Common.set_v3(175, 335, 0);
    perfect.transform.DOPunchScale(Common.set_v3(0.6f, 0.6f, 0), 0.3f);
    perfect.transform.DOMoveY(400f, 0.4f).OnComplete(delegate()
    {
      Destroy(perfect);
    });
    perfect.GetComponent<Image>().DOFade(0, 0.3f).SetEase(Ease.InCirc);
  }

  //GOOD特效
  void add_good(Vector3 pos)
  {
    GameObject good = Instantiate(Util.LoadPrefabFromResources("Prefabs/UI/Manual_Control/good")) as GameObject;
    good.transform.SetParent(note_container_trans);
    good.transform.localPosition = pos;
    good.transform.DOPunchScale(Common.set_v3(0.6f, 0.6f, 0), 0.3f);
    good.transform.DOMoveY(400f, 0.4f).OnComplete(delegate()
    {
      Destroy(good);
    });
    good.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.InCirc);
  }

  //MISS特效
  void add_miss(Vector3 pos)
  {
    GameObject miss = Instantiate(Util.LoadPrefabFromResources("Prefabs/UI/Manual_Control/miss")) as GameObject;
    miss.transform.SetParent(note_container_trans);
    miss.transform.localPosition = pos;
    miss.transform.DOMoveY(400f, 0.6f).OnComplete(delegate()
    {
      Destroy(miss);
    });
    miss.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.InCirc);
  }

  //神力使用機制互動
  public void god_btn_pressed(int index)
  {
    // Needs 100 power, no skill already playing, and a nonzero god id in that slot.
    if (fever_power_count >= 100 && !Define.is_god_releasing_skill && Game_Data.current_gods[index] > 0)
    {
      fever_power_count -= 100;
      panel_mngr.refresh_god();
      battle_mngr.combat_mngr.release_god_skill(Game_Data.gods[Game_Data.current_gods[index]]);
      // clear_all_notes turns off need_new_notes, so it is set back on after the call and the next
      // group spawns 8 ticks later.
      clear_all_notes();
      remain_beats = 8;
      need_new_notes = true;
    }  
  }
  public void pause_game()
  {
    if (!Define.has_call_back) return;
    // The threshold check keeps a second pause from reopening the menu.
    if (Time.timeScale > 0.01f) {
      // A tiny scale, not 0; Update still runs, but notes and the beat timer barely move.
      Time.timeScale = 0.000001f;
      pause_menu.SetActive(true);
    }
  }
  public void resume_game()
  {
    if (!Define.has_call_back) return;
    pause_menu.SetActive(false);
    Time.timeScale = 1.0f;
  }
  public void exit_boss_battle()
  {
    if (!Define.has_call_back) return;
    pause_menu.SetActive(false);
    // The time scale is restored before leaving, so a paused exit does not carry over.
    Time.timeScale = 1.0f;
    Define.UI_Root_mngr.exit_maunul_mode_and_reload_map();
    clear_all_notes();
  }
  public void clear_all_notes()
  {
    need_new_notes = false;
    while (note_queue.Count > 0)
      Destroy(note_queue.Dequeue().obj);
  }
  public void add_fever(int value)
  {
    // No cap here; the value is clamped at the next combo_complete.
    fever_power_count += value;
  }
  public void open_lose_layer()
  {

    clear_all_notes();

    Boss_Lose_Layer.SetActive(true);

  }


  public GameObject Boss_Lose_Layer;
  public GameObject Boss_Win_Layer;
  public void open_win_layer(string r)
  {

    clear_all_notes();

    Boss_Win_Layer.SetActive(true);
    var win_mngr = Boss_Win_Layer.GetComponent<Battle_Win_manager>();
    // Passes r through to the win layer along with a fixed 1.
    win_mngr.init(r, 1);
  }

  //說明文字框
  Queue<int> text_length = new Queue<int>();
  public void show_text(string info_str)
  {
    // Once more than ten pieces are stored, the oldest one's characters are cut from the front, so
    // at most eleven pieces remain.
    if (text_length.Count > 10)
    {
      int length_tmp = text_length.Dequeue();
      info_text.text = info_text.text.Substring(length_tmp);
    }
    info_text.text += info_str;
    text_length.Enqueue(info_str.Length);
  }


  public void add_pop_ad()
  {
    //假設尚未準備好影片，直接跳出，不要秀按鈕
    if (!GameStatsManager.getInstance().is_ad_ready())
      return;

    //show video ad btn
    ad_btn.SetActive(true);
    // Starts off-screen left and slides to x 240 over 4 seconds while bobbing between y -15 and
    // 15.
    ad_btn.transform.localPosition = Common.set_v3(-450, -15, 0);
    ad_btn.transform.DOLocalMoveX(240f, 4.0f).SetEase(Ease.Linear);
    ad_btn.transform.DOLocalMoveY(15f, 1.0f).SetLoops(-1, LoopType.Yoyo);
  }
  public void press_pop_ad()
  {
    // Freezes the game while the ad plays; ad_callback restores the scale.
    Time.timeScale = 0f;
    GameStatsManager.getInstance().show_unity_ad(Define.UnityAds_Type.kType1);
    GameStatsManager.getInstance().ad_callback = ad_callback;
  }
  public void close_pop_ad()
  {
    // Stops the looping tweens before hiding, since the vertical one repeats forever.
    ad_btn.transform.DOKill();
    ad_btn.SetActive(false);
  }
  private void ad_callback()
  {
    close_pop_ad();
    Time.timeScale = 1f;
    Define.UI_Root_mngr.battle_mngr.combat_mngr.reborn_all_unit();
  }
}
