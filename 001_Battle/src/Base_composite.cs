/*
 * Composite row that can be filled in two ways: through its properties, or from LitJson by
 * SetData. Setting generate_q also rebuilds generate_q_List, so the string and the list stay in
 * step.
 */
using System;
using System.Collections.Generic;
using SimpleSQL;
using LitJson;

public class Base_composite
{
    private string _generate_q;
    private List<string> _generate_q_List = new List<string>();

    public Base_composite()
    {

    }

    [PrimaryKey]
    public int id { get; set; }

    public int type { get; set; }

   
    public int need_q { get; set; }

    public string generate_q
    {
        get
        {
            return _generate_q;
        }
        set
        {
            _generate_q = value;
            // Empty entries are dropped, so "1,,2," gives [1, 2]. A null value throws here after
            // _generate_q has already been replaced.
            _generate_q_List = new List<string>(_generate_q.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));

        }
    }

    public int need_gold { get; set; }

    public string need_item { get; set; }

    public int materialNum { get; set; }

    public int rate { get; set; }

    public string randprize { get; set; }

    public List<string> generate_q_List
    {
        get
        {
            return _generate_q_List;
        }
    }

    public void SetData(JsonData d)
    {
        // The explicit casts need each key to exist and hold the matching JSON type.
        id = (int)d["id"];
        type = (int)d["type"];
        need_q = (int)d["need_q"];
        // Assigns through the property so that generate_q_List is rebuilt as well.
        generate_q = (string)d["generate_q"];

        need_gold = (int)d["need_gold"];
        need_item = (string)d["need_item"];
        materialNum = (int)d["materialNum"];
        rate = (int)d["rate"];
        randprize = (string)d["randprize"];
    }
}
