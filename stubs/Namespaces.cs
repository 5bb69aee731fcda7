// Stand-in for outside namespaces that src/ names only in using lines (no type of them is used):
// empty declarations so those lines compile.
namespace GameSparks.Core { }
namespace GameSparks.Api.Responses { }
namespace GameSparks.Api.Requests { }
namespace DarkTonic.MasterAudio { }
