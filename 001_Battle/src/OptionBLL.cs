/*
 * Holds the player's option flags, saves them to the server and applies them to MasterAudio muting
 * by place. Setting currentPlace reapplies the sound rules for that place. Until user is loaded,
 * those rules are skipped. The fog option is kept in PlayerPrefs and applied to RenderSettings
 * when set.
 */
using System;
using DarkTonic.MasterAudio;
using LitJson;
using UnityEngine;

/// 选项相关
public class OptionBLL : IPort
{
    /// 玩家选项
    public User_options user;

    private Place _currentPlace;
    public Place currentPlace
    {
        get
        {
            return _currentPlace;
        }
        set
        {
            _currentPlace = value;

            SetPlaceSoundStatus(_currentPlace);
        }
    }
    /// <summary>
    /// A channel is muted unless its own flag is on and isStopAllMusic is off. For example, town
    /// music on with stop-all off leaves playlists playing.
    /// </summary>
    public void SetPlaceSoundStatus(Place place)
    {
        if (user == null)
        {
            return;
        }
        switch (place)
        {
            case Place.Town:
                MasterAudio.PlaylistsMuted = !(user.isPlayTownsMusic && !user.isStopAllMusic);
                // Town also reapplies the UI rule for the mixer.
                SetPlaceSoundStatus(Place.Ui);
                break;
            case Place.Fight:
                MasterAudio.MixerMuted = !(user.isPlayFightMusic && !user.isStopAllMusic);
                MasterAudio.PlaylistsMuted = !(user.isPlayFightMusic && !user.isStopAllMusic);
                break;
            case Place.Ui:
                // During a fight the mixer follows the fight flag, so the UI rule leaves it alone.
                if (_currentPlace != Place.Fight)
                {
                    MasterAudio.MixerMuted = !(user.isPlayUiMusic && !user.isStopAllMusic);
                }
                break;
            case Place.All:
                SetPlaceSoundStatus(_currentPlace);
                SetPlaceSoundStatus(Place.Ui);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the mute state from val instead of the stored flags; the All case still uses the flags.
    /// </summary>
    public void SetPlaceSoundStatus(Place place, bool val)
    {
        switch (place)
        {
            case Place.Town:
                MasterAudio.PlaylistsMuted = !val;
                break;
            case Place.Fight:
                MasterAudio.PlaylistsMuted = !val;
                break;
            case Place.Ui:
                if (_currentPlace != Place.Fight)
                {
                    MasterAudio.MixerMuted = !val;
                }
                break;
            case Place.All:
                SetPlaceSoundStatus(_currentPlace);
                SetPlaceSoundStatus(Place.Ui);
                break;
            default:
                break;
        }
    }

    public OptionBLL()
    {

    }

    ~OptionBLL()
    {

    }

    /// 加载玩家选项
    public void Load(JsonData jsonData)
    {
        // The first load creates the options object; later loads update it in place.
        if (user == null)
        {
            user = new User_options(jsonData);
        }
        else
        {
            user.SetData(jsonData);
        }
    }

    /// 保存玩家选项
    public void Save(Action<JsonData> _cb)
    {
        // Without loaded options nothing is sent and _cb is not called.
        if (user == null)
        {
            return;
        }
        var jd = new JsonData();
        // Flags are sent as 1 or 0.
        jd["town"] = (user.isPlayTownsMusic ? 1 : 0);
        jd["fight"] = (user.isPlayFightMusic ? 1 : 0);
        jd["ui"] = (user.isPlayUiMusic ? 1 : 0);
        jd["stopAll"] = (user.isStopAllMusic ? 1 : 0);

        SocketController.api("Options.Save", jd, _cb, true);
    }
    /// 雾
    public bool isFog
    {
        get
        {
            // Defaults to on when no value is stored; the getter does not touch RenderSettings.
            return PlayerPrefs.GetInt(Application.productName + "Fog", 1) == 1;
        }
        set
        {
            RenderSettings.fog = value;
            PlayerPrefs.SetInt(Application.productName + "Fog", value ? 1 : 0);
        }
    }

    public enum Place
    {
        Town = 0,
        Fight = 1,
        Ui = 2,
        All = 3,
    }

    public void Destroy()
    {
    }
}
