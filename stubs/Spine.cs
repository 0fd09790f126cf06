// Stands in for the Spine runtime's namespaces, which changeClothes.cs names and never calls.
namespace Spine
{
}

namespace Spine.Unity
{
}
