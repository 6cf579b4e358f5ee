/// <summary>
/// Describes the tips FightWaveTip shows during a fight. The base class holds the tip type and
/// display flags; each subclass fixes its type in its constructor and changes only the flags it
/// needs. A subclass may also carry a payload such as a wave, layer, text or sprite.
/// </summary>
public class WaveTipVo
{
    public WaveTipType type;

    public bool loop = false;
    public bool saveTipGobj = false;
    public bool endDisappear = true;
    public bool hasAnimator = true;


    public WaveTipVo(WaveTipType t)
    {
        type = t;
    }
}
public class WaveTipVo_next : WaveTipVo
{
    public int wave;
    public WaveTipVo_next() : base(WaveTipType.Next)
    { }
}
public class WaveTipVo_layer : WaveTipVo
{
    public int layer;
    public WaveTipVo_layer() : base(WaveTipType.Layer)
    { }
}
public class WaveTipVo_go : WaveTipVo
{
    public WaveTipVo_go() : base(WaveTipType.Go)
    {
        // Go is the only tip that loops.
        loop = true;
    }
}
public class WaveTipVo_sceneOver : WaveTipVo
{
    public bool appear = false;

    public WaveTipVo_sceneOver(bool _appear) : base(WaveTipType.SceneOver)
    {
        // This tip stays on screen after it ends; the battle state passes appear false when
        // resuming from saved data.
        endDisappear = false;
        appear = _appear;
    }
}
public class WaveTipVo_sneak : WaveTipVo
{
    public WaveTipVo_sneak() : base(WaveTipType.Sneak)
    { }
}
public class WaveTipVo_energy : WaveTipVo
{
    public WaveTipVo_energy() : base(WaveTipType.Energy)
    { }
}
public class WaveTipVo_text : WaveTipVo
{
    public string content;
    public WaveTipVo_text() : base(WaveTipType.Text)
    {
        // Text and image tips have no animator and keep their tip object.
        hasAnimator = false;
        saveTipGobj = true;
    }
}
public class WaveTipVo_img : WaveTipVo
{
    public UnityEngine.Sprite content;
    public WaveTipVo_img() : base(WaveTipType.Img)
    {
        hasAnimator = false;
        saveTipGobj = true;
    }
}
