// Plain stand-in for the tween and online-service packages: the game's scripts only name these
// namespaces in using lines, and a namespace declared here (even empty) is enough for that.
namespace DG.Tweening
{
}

namespace PlayFab
{
}

namespace PlayFab.ClientModels
{
}
