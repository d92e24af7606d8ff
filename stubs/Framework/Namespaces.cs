// Stand-in for the namespaces Sollano.Framework.UI.SlimDX and Sollano.Framework.Graphics: the
// project imports them but uses nothing from them, so each holds one empty type.
namespace Sollano.Framework.UI.SlimDX
{
	internal static class Placeholder
	{
	}
}

namespace Sollano.Framework.Graphics
{
	internal static class Placeholder
	{
	}
}
