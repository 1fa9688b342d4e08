/*
 * Picks the game server the client talks to and drives the drop-down list for changing it. init
 * applies the first entry of GameSetting.Instance.serverList, storing its URL, name and ID in
 * GameSetting, PlayerPrefs and two labels, then starts a pulsing fade on the select label.
 * open_server_list builds one list element per server while the mask panel is hidden. Choosing an
 * element applies that server through set_default_server, and every close path destroys the
 * elements so the next open rebuilds them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Game.Model;

public class Server_select_manager : MonoBehaviour {
    public GameObject selected_server_obj;
    public GameObject server_list_mask;
    public GameObject server_list_root;
    public Text currentText;
    public Text selectText;
    private Text selected_server_txt;
    private int default_server_index = 0;
    private GameObject server_list_element;
    public List<Sprite> server_state_sprites = new List<Sprite>();
    private List<GameObject> server_element_list = new List<GameObject>();
	// Use this for initialization
    public void init()
    {
        // With an empty server list, no server, URL or label is set, and only the fade animation
        // starts.
        if (GameSetting.Instance.serverList.Count > 0)
        {
            ServerInfo default_server = GameSetting.Instance.serverList[0];
            GameSetting.GameHttpUrl = "http://" + default_server.ServerUrl + "/default.ashx";
            PlayerPrefs.SetInt("server_id", default_server.ID);
            selected_server_txt = selected_server_obj.GetComponent<Text>();
            selected_server_txt.text = default_server.ServerName;
            GameSetting.Instance.ServerName = default_server.ServerName;

            currentText.text = default_server.ServerName;

            // This reads back the ID stored three lines above, so the lookup applies the same
            // first entry again.
            int id_default = PlayerPrefs.GetInt("server_id", -1);
            if (id_default != -1)
            {
                set_default_server(id_default);
            }

        }
        //闪烁按钮
        selectText.DOKill();
        // DOKill first stops earlier tweens, so calling init again does not stack fades; the Yoyo
        // loop then fades to 0.3 and back once a second, without end.
        selectText.DOFade(0.3f, 1).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Scans the whole list and applies every entry whose ID matches, so with duplicate IDs the
    /// last one wins; an unknown ID changes nothing.
    /// </summary>
    void set_default_server(int id)
    {
        for (int i = 0; i < GameSetting.Instance.serverList.Count ; i++ )
        {
            ServerInfo default_server = GameSetting.Instance.serverList[i];
            if (default_server.ID == id)
            {
                selected_server_txt = selected_server_obj.GetComponent<Text>();
                selected_server_txt.text = default_server.ServerName;
                currentText.text = default_server.ServerName;
                GameSetting.Instance.ServerName = default_server.ServerName;
                GameSetting.GameHttpUrl = "http://" + default_server.ServerUrl + "/default.ashx";
                PlayerPrefs.SetInt("server_id", default_server.ID);            
            }
          
        }      
    }
    //点击服务器名称,下拉详细列表
    public void open_server_list()
    {
        // The active mask marks a list that is already built, so returning here stops a second
        // click from adding duplicate elements.
        if (server_list_mask.activeSelf)
        {
            return;
        }
        server_list_mask.SetActive(true);
        for (int i = 0; i < GameSetting.Instance.serverList.Count ; i++)
        {
            ServerInfo server_info = GameSetting.Instance.serverList[i];
            if (server_list_element == null)
            {
                // The prefab is loaded once and cached in the field for later opens.
                server_list_element = Resources.Load("Prefabs/UI/server_list_element") as GameObject;
            }
            GameObject motify_element = GameObject.Instantiate(server_list_element) as GameObject;
            server_element_list.Add(motify_element);

            motify_element.transform.SetParent(server_list_root.transform);

            server_select_item server_item = motify_element.GetComponent<server_select_item>();
            server_item.severNameText.text = server_info.ServerName;
            server_item.id = server_info.ID;

            // A status that matches none of the three strings keeps the prefab's default colour
            // and sprite; server_state_sprites needs at least three entries.
            string state_text= server_info.Status;
            if (state_text == "火爆")
            {
                server_item.severNameText.color = Common.set_color_by_int(236, 31, 2, 255);
                server_item.stateImg.sprite = server_state_sprites[0];
            }

            if (state_text == "顺畅")
            {
                server_item.severNameText.color = Common.set_color_by_int(140, 226, 3, 255);
                server_item.stateImg.sprite = server_state_sprites[1];

            }
            if (state_text == "拥挤")
            {
                server_item.severNameText.color = Common.set_color_by_int(236, 184, 2, 255);
                server_item.stateImg.sprite = server_state_sprites[2];
            }

            server_item.stateText.text = server_info.Status;

            EventTriggerListener.Get(motify_element).onClick += server_select;
            Common.set_event_listener(motify_element);
        }
    }

    /// <summary>
    /// The clicked element's stored ID decides which server is applied; the elements are then
    /// destroyed and the list is cleared, so a reopen starts empty.
    /// </summary>
    public void server_select(GameObject go)
    {
        server_list_mask.SetActive(false);
        server_select_item server_item = go.GetComponent<server_select_item>();
        set_default_server(server_item.id);
        for (int i = 0; i < server_element_list.Count; i++)
        {
            Destroy(server_element_list[i].gameObject);
        }
        server_element_list.Clear();

      
    }

    //弹出返回
    public void pop_back_click()
    {
       // Closes without changing the current server, by the same teardown as pop_sure_click.
       server_list_mask.SetActive(false);
       for (int i = 0; i < server_element_list.Count; i++)
       {
           Destroy(server_element_list[i].gameObject);
       }
       server_element_list.Clear();
    }
    //弹出确定
    public void pop_sure_click()
    {
        server_list_mask.SetActive(false);
        for (int i = 0; i < server_element_list.Count; i++)
        {
            Destroy(server_element_list[i].gameObject);
        }
        server_element_list.Clear();
    }
}
