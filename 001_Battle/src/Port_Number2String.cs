/*
 * Wraps one Number2String instance behind IPort and creates it lazily. GetData runs Init before
 * every lookup, so the instance is re-initialized on each call.
 */
using LitJson;
using DB;
public class Port_Number2String:IPort
{
   public Number2String n2s;
    public Port_Number2String()
    { }
    public void Destroy()
    {
        // Destroy clears the instance before dropping it. Reset therefore always starts from a
        // new, freshly initialized object.
        if(n2s!=null)
        n2s.Clear();
        n2s = null;
    }

    public void Reset()
    {
        Destroy();
        Init();
    }

    public void Init()
    {
        if (n2s == null)
        {
            n2s = new Number2String();
        }
        n2s.Init();
    }

    public string GetData(ENumber2String enmu,int index)
    {
        Init();
       return n2s.GetData(enmu, index);
    }
}
