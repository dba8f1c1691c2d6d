// The game's scripts name these namespaces only in `using` lines (DOTween, Easy Mobile, Soomla).
// Each holds one empty internal placeholder so that the namespace exists.
namespace DG.Tweening { internal static class NamespacePlaceholder { } }

namespace EasyMobile { internal static class NamespacePlaceholder { } }

namespace Soomla.Store { internal static class NamespacePlaceholder { } }

namespace Soomla.Store.Compression { internal static class NamespacePlaceholder { } }
