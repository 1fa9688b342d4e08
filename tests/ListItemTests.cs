/*
 * Tests three list items by building their objects directly with Host.CreateSceneObject or from a
 * prefab, without loading a scene, and advancing frames with Host.Step. The mailbox makes one item
 * per mail, skill rows open one at a time, and a harvest element flies to its cell and then
 * reports.
 */
using System;
using UnityEngine;
using Xunit;

public class ListItemTests : GameFixture
{
    [Fact]
    public void Mailbox_shows_each_mail_in_an_item_made_from_its_prefab()
    {
        // The mail is added before the menu exists, since the menu builds its items on its first
        // frame.
        Game_Data.mail_date.Add(7, new Mail_Data { id = 7, title = "Tribute", time = new DateTime(2016, 5, 1) });
        GameObject menu = Host.CreateSceneObject("Xinxiang_menu", typeof(Xinxiang_menu_manager));
        Host.Step(0.02f);

        xinxiang_item item = menu.GetComponent<Xinxiang_menu_manager>().Contaner.GetComponentInChildren<xinxiang_item>();
        Assert.Equal("Tribute", item.title.text);
        // The date is formatted with ToString under the current culture, as the item writes it.
        Assert.Equal(new DateTime(2016, 5, 1).ToString(), item.info.text);
        Assert.Equal(7, item.id);
    }

    [Fact]
    public void Opening_a_skill_row_closes_the_open_one_first()
    {
        Skill_Upgread_menu_manager menu = Host.CreateSceneObject("skill_menu", typeof(Skill_Upgread_menu_manager)).GetComponent<Skill_Upgread_menu_manager>();
        skill_upgread_item[] rows = new skill_upgread_item[2];
        for (int i = 0; i < 2; i++)
        {
            rows[i] = Host.CreateSceneObject("skill_row_" + i, typeof(skill_upgread_item)).GetComponent<skill_upgread_item>();
            // Each row gets its position and is added to the menu's mItemList, which element_click
            // is given a row of.
            rows[i].button_indext = i;
            menu.mItemList.Add(rows[i].gameObject);
        }
        Assert.False(rows[0].txt_rect.gameObject.activeSelf);

        menu.element_click(rows[0].gameObject);
        Assert.True(rows[0].open_state);
        Assert.True(rows[0].txt_rect.gameObject.activeSelf);

        Step(20);
        menu.element_click(rows[1].gameObject);
        Assert.False(rows[0].open_state);
        Assert.False(rows[0].txt_rect.gameObject.activeSelf);
        // Tapping row 1 closes row 0 at once, but row 1 opens only after twenty more frames.
        Assert.False(rows[1].open_state);

        Step(20);
        Assert.True(rows[1].open_state);
    }

    [Fact]
    public void Harvest_element_reports_the_end_of_its_flight_at_its_cell()
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Animations/harver_anim_element") as GameObject);
        harverAnim_element element = go.GetComponent<harverAnim_element>();
        int ended = 0;
        // The assert reads the count 3 from the last part of the string.
        element.init_contaner(new Vector2(140, -170), (int)Define.Harvest_Type.SOLDIER, 1, "5_1_3");
        element.movend = () => ended++;
        element.transform.localScale = new Vector3(0, 0, 1);

        // After 0.1 s the flight is still under way; after 1.1 s movend has run once, at the
        // target, with its scale grown from 0 to 1.
        Host.Step(0.1f);
        Assert.Equal(0, ended);
        for (int i = 0; i < 10; i++) Host.Step(0.1f);

        Assert.Equal(1, ended);
        Assert.Equal("x3", element.countText.text);
        Assert.Equal(new Vector3(140, -170, 0), element.transform.localPosition);
        Assert.Equal(new Vector3(1, 1, 1), element.transform.localScale);
    }
}
