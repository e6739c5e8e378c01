// Stand-in: namespaces of the host tool's libraries that the plug-in imports but uses nothing from.
// A namespace with no types is not seen across assemblies, so FeatureDali102.csproj compiles this file too.
namespace FeatureGenerics.Forms { }
namespace FeatureGenerics.Scripts.Heartbeat { }
namespace FeatureGenerics.Validator { }
namespace Utility.Extensions { }
namespace CommLayerInterface.Messages { }
namespace CommLayerInterface.Helpers { }
namespace NetworkLayout.Protocol { }
