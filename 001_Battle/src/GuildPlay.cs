/*
 * Orders the guild activity entries and refreshes their red-dot messages. Start copies Objs and
 * sorts the copy by each object's IGuildPlay_Cell.openLv() in ascending order. It applies that
 * order through SetSiblingIndex and only then sets the static instance, which OnDestroy clears.
 * OnAfterEnter refreshes six red-message keys. Entry cells call OnClickClose after opening their
 * view, which hides the GuildPlay view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildPlay : MonoBehaviour
{
    [SerializeField]
    private GameObject[] Objs;

    public static GuildPlay instance;

    void Awake()
    {

    }

    void Start()
    {
        List<GameObject> list = new List<GameObject>();

        for (int i = 0; i < Objs.Length; i++)
        {
            list.Add(Objs[i]);
        }

        // Every object in Objs needs an IGuildPlay_Cell component, otherwise the comparison calls
        // a method on null and throws. List.Sort is not stable, so entries with equal levels have
        // no fixed order.
        list.Sort((GameObject a, GameObject b) =>
        {
            if (a.GetComponent<IGuildPlay_Cell>().openLv() < b.GetComponent<IGuildPlay_Cell>().openLv())
            {
                return -1;
            }
            else if (a.GetComponent<IGuildPlay_Cell>().openLv() > b.GetComponent<IGuildPlay_Cell>().openLv())
            {
                return 1;
            }
            return 0;
        });

        for (int i = 0; i < list.Count; i++)
        {
            // Sibling index i makes the lowest open level the first child. For example, levels 5,
            // 1, 3 end up ordered 1, 3, 5.
            list[i].transform.SetSiblingIndex(i);
        }
        // GuildPlay.instance stays null until this point, so cells that use it must not be clicked
        // before Start has run.
        instance = this;
    }

    public void OnBeforeEnter()
    {
    }

    public void OnAfterEnter()
    {
        UpdateRedMessage();
    }

    public void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("guild/game/battle/bating", null);
        DataPort.redMessage.UpdateMessageByName("guild/game/battle/empty", null);
        DataPort.redMessage.UpdateMessageByName("guild/game/battle", null);
        DataPort.redMessage.UpdateMessageByName("guild/game/guess", null);
        DataPort.redMessage.UpdateMessageByName("guild/game/mantio", null);
        DataPort.redMessage.UpdateMessageByName("guild/game/worldBoss", null);
    }

    public void OnClickClose()
    {
        DataPort.redMessage.UpdateCopyActReadMessage();
        UIViewSwitcher.SetState("GuildPlay", ViewState.Hide);
    }

    void OnDestroy()
    {
        instance = null;
    }

}
