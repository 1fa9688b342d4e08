/*
 * Turns one comma-separated event row into the fields an event needs: role and animation names,
 * NPC movement and timing numbers, speech and option key lists, and the yes and no award strings.
 * Each cell is found by its header name through the shared Csv_Data.value_index map, so the column
 * order in the file can change as long as the header names stay the same.
 */
using System;
using System.Collections.Generic;

public class Event_Data : Csv_Data
{
    public Event_Data()
    {

    }

    public string role_index { get; set; }
    public string default_ani { get; set; }
    public string active_ani { get; set; }
    public bool direct_fixed { get; set; }
    public int npc_move_range { get; set; }
    public int npc_move_speed { get; set; }
    public int event_last_time { get; set; }
    public int npc_show_time { get; set; }
    public int npc_hidden_time { get; set; }
    public bool potato_first { get; set; }
    public List<string> speech_key_list { get; set; }
    public List<string> option_key_list { get; set; }
    public List<string> after_option_key_list { get; set; }
    public List<string> finish_speech_key { get; set; }
    public string yes_award { get; set; }
    public string no_award { get; set; }

    public override void parse_with_string(string data_string)
    {
        string[] data_string_array = data_string.Split(',');
        index = int.Parse(data_string_array[Csv_Data.value_index["Index"]]);
        role_index = data_string_array[Csv_Data.value_index["Role_Index"]];
        default_ani = data_string_array[Csv_Data.value_index["Default_Ani"]];
        active_ani = data_string_array[Csv_Data.value_index["Active_Ani"]];
        // Only the exact text "TRUE" gives true; "true", "True" or an empty cell all give false.
        direct_fixed = data_string_array[Csv_Data.value_index["Direct_Fixed"]] == "TRUE";
        // The NPC and timing cells go through int.Parse, which throws FormatException on an empty
        // or non-numeric cell.
        npc_move_range = int.Parse(data_string_array[Csv_Data.value_index["NPC_Move_Range"]]);
        npc_move_speed = int.Parse(data_string_array[Csv_Data.value_index["NPC_Move_Speed"]]);
        event_last_time = int.Parse(data_string_array[Csv_Data.value_index["Event_Last_Time"]]);
        npc_show_time = int.Parse(data_string_array[Csv_Data.value_index["NPC_Show_Time"]]);
        npc_hidden_time = int.Parse(data_string_array[Csv_Data.value_index["NPC_Hidden_Time"]]);
        potato_first = data_string_array[Csv_Data.value_index["Potato_First"]] == "TRUE";

        // List cells use '|' between keys because ',' already separates the cells of the row.
        speech_key_list = String_Tool.prase_to_string_list(data_string_array[Csv_Data.value_index["Speech_Key_List"]], '|');
        option_key_list = String_Tool.prase_to_string_list(data_string_array[Csv_Data.value_index["Option_Key_List"]], '|');
        after_option_key_list = String_Tool.prase_to_string_list(data_string_array[Csv_Data.value_index["After_Option_Key_List"]], '|');
        finish_speech_key = String_Tool.prase_to_string_list(data_string_array[Csv_Data.value_index["Finish_Speech_Key"]], '|');
        // Award cells are stored as the raw cell text, unparsed.
        yes_award = data_string_array[Csv_Data.value_index["Yes_Award"]];
        no_award = data_string_array[Csv_Data.value_index["No_Award"]];
    }

    private List<string> get_blank_string()
    {
        List<string> blank_string_array = new List<string>();
        blank_string_array.Add(string.Empty);
        return blank_string_array;
    }
}
