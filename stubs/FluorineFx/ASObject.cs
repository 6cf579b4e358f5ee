// Stand-in for FluorineFx: ASObject, an ActionScript object as a string-keyed dictionary.
using System.Collections.Generic;

namespace FluorineFx
{
	public class ASObject : Dictionary<string, object>
	{
	}
}
