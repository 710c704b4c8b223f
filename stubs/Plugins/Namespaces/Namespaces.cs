// Stand-in for plug-in namespaces that the scripts name in `using` and take nothing from.
namespace soomla
{
}

namespace UnityStandardAssets.Characters.FirstPerson
{
}
