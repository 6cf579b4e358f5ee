/*
 * Keeps one multicast channel per update kind (spar, gold, action, fight), selected by
 * GameEventType. AddEvent subscribes a handler, SendEvent calls every handler on that channel
 * synchronously, in subscription order, with the same JsonData, and RemoveEvent unsubscribes. A
 * type outside the four cases is ignored by all three methods.
 */
using System;
using LitJson;

public class GlobalEvent
{
#region spar_update
	/// <summary>
	/// The channels are private events, so handlers can only be added, removed or fired through the
	/// methods below.
	/// </summary>
	private event Action<JsonData> SPAR_UPDATE;
#endregion

#region gold_update
	private event Action<JsonData> GOLD_UPDATE;
#endregion

#region action_update
	private event Action<JsonData> ACTION_UPDATE;
#endregion

#region fight_update
private event Action<JsonData> FIGHT_UPDATE;
#endregion

    /// <summary>
    /// Adding the same handler twice makes it run twice per SendEvent, and clearing it takes two
    /// RemoveEvent calls.
    /// </summary>
    public void AddEvent(GameEventType type, Action<JsonData> action)
    {
        switch (type)
        {
            case GameEventType.spar:
                if (SPAR_UPDATE == null)
                {
                    SPAR_UPDATE = action;
                }
                else
                {
                    SPAR_UPDATE += action;
                }
                break;
            case GameEventType.gold:
                if (GOLD_UPDATE == null)
                {
                    GOLD_UPDATE = action;
                }
                else
                {
                    GOLD_UPDATE += action;
                }
                break;
            case GameEventType.action:
                if (ACTION_UPDATE == null)
                {
                    ACTION_UPDATE = action;
                }
                else
                {
                    ACTION_UPDATE += action;
                }
                break;
            case GameEventType.fight:
                if (FIGHT_UPDATE == null)
                {
                    FIGHT_UPDATE = action;
                }
                else
                {
                    FIGHT_UPDATE += action;
                }
                break;
        }
    }

    /// <summary>
    /// Removing a handler that was never added, or from an empty channel, leaves the channel
    /// unchanged.
    /// </summary>
    public void RemoveEvent(GameEventType type, Action<JsonData> action)
    {
        switch (type)
        {
            case GameEventType.spar:
                SPAR_UPDATE -= action;
                break;

            case GameEventType.gold:
                GOLD_UPDATE -= action;
                break;

            case GameEventType.action:
                ACTION_UPDATE -= action;
                break;

            case GameEventType.fight:
                FIGHT_UPDATE -= action;
                break;
        }
    }

    /// <summary>
    /// With no subscribers the call does nothing. If a handler throws, the exception reaches the
    /// caller and later handlers on that channel do not run.
    /// </summary>
    public void SendEvent(GameEventType type, JsonData data)
    {
        switch (type)
        {
            case GameEventType.spar:
                if (SPAR_UPDATE != null)
                {
                    SPAR_UPDATE(data);
                }
                break;

            case GameEventType.gold:
                if (GOLD_UPDATE != null)
                {
                    GOLD_UPDATE(data);
                }
                break;

            case GameEventType.action:
                if (ACTION_UPDATE != null)
                {
                    ACTION_UPDATE(data);
                }
                break;

            case GameEventType.fight:
                if (FIGHT_UPDATE != null)
                {
                    FIGHT_UPDATE(data);
                }
                break;
        }
    }
}
