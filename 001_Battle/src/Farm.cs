/// <summary>
/// The farm panel ("Farm", opened by MainController with the page to show: "seeds", "wish").
/// curView keeps the farm page of the current visit; leaving the farm clears it.
/// </summary>
public class Farm : UIViewController
{
	public static string curView = string.Empty;

	protected override void OnBeforeShow()
	{
		base.OnBeforeShow();
		string page = UIViewPipeline.Get("Farm", false) as string;
		if (!string.IsNullOrEmpty(page))
		{
			curView = page;
		}
	}
}
