/*
 * Audio options for one user, read from a comma-separated setting string. Each music property
 * setter stores its flag and pushes the resulting state to DataPort.option.
 */
using System;
using SimpleSQL;
using LitJson;

public class User_options
{
    private bool _isPlayTownsMusic = false;
    private bool _isPlayFightMusic = false;
    private bool _isPlayUiMusic = false;
    private bool _isStopAllMusic = false;

	public User_options(JsonData json)
	{
        SetData(json);
	}

    [SimpleSQL.PrimaryKey]
    public int uid { get; set; }

    public string setting { get; set; }

    public bool isPlayTownsMusic
    {
        get { return _isPlayTownsMusic; }
        set
        {
            _isPlayTownsMusic = value;
            // Town and fight flags are pushed only while the player is in that place; otherwise
            // the flag is just stored.
            if (DataPort.option.currentPlace == OptionBLL.Place.Town)
            {
                DataPort.option.SetPlaceSoundStatus(OptionBLL.Place.Town, _isPlayTownsMusic && !_isStopAllMusic);
            }
        }
    }

    public bool isPlayFightMusic
    {
        get { return _isPlayFightMusic; }
        set
        {
            _isPlayFightMusic = value;
            if (DataPort.option.currentPlace == OptionBLL.Place.Fight)
            {
                DataPort.option.SetPlaceSoundStatus(OptionBLL.Place.Fight, _isPlayFightMusic && !_isStopAllMusic);
            }
        }
    }

    public bool isPlayUiMusic
    {
        get { return _isPlayUiMusic; }
        set
        {
            _isPlayUiMusic = value;
            // The UI flag is pushed regardless of the current place.
            DataPort.option.SetPlaceSoundStatus(OptionBLL.Place.Ui, _isPlayUiMusic && !_isStopAllMusic);
        }
    }

    public bool isStopAllMusic
    {
        get { return _isStopAllMusic; }
        set
        {
            _isStopAllMusic = value;
            // Pushes the stop flag itself for the All place, while the per-place setters combine
            // it with their own flag.
            DataPort.option.SetPlaceSoundStatus(OptionBLL.Place.All, _isStopAllMusic);
        }
    }

    public void SetData(JsonData json)
    {
        uid = int.Parse(json["uid"].ToString());
        setting = json["setting"].ToString();
        // Position 0 is town, 1 is fight, 2 is UI and 3 is stop all, and only "1" means on.
        // RemoveEmptyEntries shifts later values: "1,,0" becomes two entries, so fight reads "0"
        // and the UI flag is left unchanged.
        string[] array = setting.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        int length = array.Length;

        if (length > 3)
        {
            // Assigned through the field before the three setters below, which push their own flag
            // combined with this stopAll value to the audio.
            _isStopAllMusic = array[3] == "1" ? true : false;
        }
        if (length > 0)
        { 
            isPlayTownsMusic = array[0] == "1" ? true : false; 
        }
        if (length > 1)
        {
            isPlayFightMusic = array[1] == "1" ? true : false;
        }
        if (length > 2)
        {
            isPlayUiMusic = array[2] == "1" ? true : false;
        }

    }
}
