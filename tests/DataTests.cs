using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : GameFixture
{
    [Fact]
    public void Start_up_loads_every_table_and_the_texts()
    {
        Scenes.Register();
        Application.LoadLevel(Scenes.FirstScene);
        StepUntil(() => Application.loadedLevelName == "new_game");

        // The last table loaded, and rows of the tables that refer to each other agree.
        Assert.Equal(3, Base_Data.diamondshopData.Count);
        Assert.Equal("Caveman", Base_Data.creature[1].name_key);
        Assert.Equal(200, Base_Data.creature[1].level_data[1].base_attribute[Define.Attribute_type.Hit_Point]);
        int pool = Base_Data.map_monster[1][1][1].pool_index;
        Assert.Contains(Base_Data.monster_pool[pool].monster_list[0], Base_Data.creature.Keys);
        Assert.Equal(14, Base_Data.get_totem_index_by_class_and_level(2, 2));
        Assert.Equal(2, Base_Data.get_material_index_by_sort_index(2));
        Assert.True(Base_Data.skill[3].is_passive());
        Assert.Equal(2, Base_Data.tutor["FieldTutoral"].step);
        Assert.Equal(1, Base_Data.tutor_step["FieldTutoral_1"].need_finger);
        Assert.Equal(new Vector2(-100f, 100f), Base_Data.tutor_step["FieldTutoral_1"].top_left);
        Assert.Equal(300, Base_Data.get_bossCd_bymapId("1_1_3"));
        Assert.Equal("Not enough gold", Language_manager.get_value(Define.string_type.Tip, "notenough_gold"));
        Assert.Contains(Language_manager.get_random_name(), new List<string> { "Ugg", "Mok", "Tala", "Brak", "Rua" });
    }

    [Fact]
    public void Texts_fall_back_to_their_key_and_take_parameters_and_font_sizes()
    {
        Language_manager.language_data.init();

        Assert.Equal("no_such_key", Language_manager.get_value(Define.string_type.Ui, "no_such_key"));
        Assert.Equal("Bonus 3: +25", Language_manager.get_value_with_inserted_parameter_value(Define.string_type.Item, "common_bouns_des_3", "25"));
        Assert.Equal("Heavy Blow: deals 12% damage.", Language_manager.get_value_with_inserted_parameter(Define.string_type.Skill, "des_Heavy_Blow", new List<string> { "12", "1" }));
        Assert.Equal("Start", Language_manager.get_content("Start#28"));
        Assert.Equal(28, Language_manager.get_font_size("Start#28"));
        Assert.Equal(0, Language_manager.get_font_size("Start"));
    }
}
