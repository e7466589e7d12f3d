// Stands in for Rewired's controller-template interfaces (namespace Rewired) that the game's copy of
// a Rewired template interface extends, and for the Rewired namespaces src imports without using
// anything from them (a namespace only exists in a compiled library through a type, so each holds one
// internal marker type). No controller templates exist here.
namespace Rewired
{
    public interface IControllerTemplate { }

    public interface IControllerTemplateAxis { }
}

namespace Rewired.Platforms.Custom { internal static class NamespaceMarker { } }
namespace Rewired.Data { internal static class NamespaceMarker { } }
namespace Rewired.Integration.UnityUI { internal static class NamespaceMarker { } }
