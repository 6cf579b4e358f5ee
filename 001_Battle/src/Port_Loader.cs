/// <summary>
/// Shows and hides the loader on the front canvas through LoaderController; OpenLoader also passes
/// an optional callback through to it.
/// </summary>
public class Port_Loader : IPort
{


    public Port_Loader()
    {
    }


    public void Destroy()
    {

    }

    public void Open()
    {
        LoaderController.Show(UIController.instance.canvasFront.transform);
    }

    public void Close()
    {
        LoaderController.Hide();
    }

    public void OpenLoader(System.Action loaded = null)
    {
        LoaderController.Show(UIController.instance.canvasFront.transform, loaded);
    }
}
