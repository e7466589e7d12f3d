// Stands in for Rewired's controller-template interfaces (namespace Rewired) that the game's copy of
// a Rewired template interface extends, and for the Rewired namespaces src imports without using
// anything from them. No controller templates exist here.
namespace Rewired
{
    public interface IControllerTemplate { }

    public interface IControllerTemplateAxis { }
}

namespace Rewired.Platforms.Custom { }
namespace Rewired.Data { }
namespace Rewired.Integration.UnityUI { }
