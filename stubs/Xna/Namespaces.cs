// Stand-in for the XNA framework's GamerServices and Media namespaces, which the game only imports:
// one empty type each, so that the namespaces exist.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class GamerServicesComponent
    {
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public static class MediaPlayer
    {
    }
}
