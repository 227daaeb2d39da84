// Stand-in for namespaces the scripts import but never use (TweenJS, UnityEngine.UI.ProceduralImage, MyTools): one placeholder type each so `using` compiles.
namespace TweenJS
{
    internal static class StandInPlaceholder { }
}

namespace UnityEngine.UI.ProceduralImage
{
    internal static class StandInPlaceholder { }
}

namespace MyTools
{
    internal static class StandInPlaceholder { }
}
