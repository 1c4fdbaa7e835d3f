// Stand-in for the handheld platform's UI system and JSON/network helper
// (Sce.PlayStation.HighLevel.UI and .JsonHelper): the game only initialises the one and holds the
// other's type.
using Sce.PlayStation.Core.Graphics;

namespace Sce.PlayStation.HighLevel.UI
{
	public static class UISystem
	{
		public static void Initialize(GraphicsContext context) { }
	}
}

namespace Sce.PlayStation.HighLevel.JsonHelper
{
	public class NetworkResponseData
	{
	}
}
