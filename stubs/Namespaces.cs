// Stand-in: namespaces that the scripts import but whose members they never use (UsingAdMob of the ad
// SDK, DOTween's plugins, Unity's networking). Compiled into the game, since an empty namespace is not
// exported from a library.
namespace UsingAdMob { }
namespace DG.Tweening.Plugins { }
namespace UnityEngine.Networking { }
