/*
 * Carries a user pet's pid and card, which the second constructor copies, plus an isPet flag that
 * CardMark reads.
 */
using LitJson;
using UnityEngine;

public class UserPetSoulStone
{
    public UserPetSoulStone(){}

    public UserPetSoulStone(User_pet upet)
    {
        this.pid = upet.pid;
        this.card = upet.card;
    }

    public int pid { get; set; }
    public int card { get; set; }

    public bool isPet { get; set; }
}
