// Stands in for Unity sub-namespaces that the scripts import but take nothing from. A namespace only
// exists in a compiled library through a type, so each holds one internal marker type. UIElements stays
// empty of public types: the real one has Image and Button, which would clash with UnityEngine.UI's.
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering.Universal { internal static class NamespaceMarker { } }
namespace UnityEngine.Experimental.Rendering { internal static class NamespaceMarker { } }
namespace UnityEngine.Experimental.Rendering.Universal { internal static class NamespaceMarker { } }
namespace UnityEngine.InputSystem.Utilities { internal static class NamespaceMarker { } }
namespace UnityEngine.Animations { internal static class NamespaceMarker { } }
namespace UnityEngine.UIElements { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
namespace UnityEngine.Scripting.APIUpdating { internal static class NamespaceMarker { } }
