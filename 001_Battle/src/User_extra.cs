/*
 * Plain container of per-user settings and counters with public get/set properties. Nothing in it
 * parses, validates or derives values.
 */
using UnityEngine;

public class User_extra 
{
    public User_extra() { }

    public string id { get; set; }
    public int rp { get; set; }
    public string chooseFive { get; set; }
    public int sound { get; set; }
    public int scene { get; set; }
    public int scenes { get; set; }
    public int action_buy { get; set; }
    public int active { get; set; }
    public int giftLv { get; set; }
    public int inviteSucNum { get; set; }
    public int cardChangeNum { get; set; }
    public int cardChangeTime { get; set; }
    public int istakeriding { get; set; }
}
