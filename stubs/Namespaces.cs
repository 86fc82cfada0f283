// Stand-ins for JsonFx.Json, CielaSpike, JalvaTo and P31Extensions (outside libraries, not available here):
// the game names them in using lines only. An empty namespace does not reach another assembly, so each
// holds one internal placeholder type.
namespace JsonFx.Json { internal static class Placeholder { } }
namespace CielaSpike { internal static class Placeholder { } }
namespace JalvaTo { internal static class Placeholder { } }
namespace P31Extensions { internal static class Placeholder { } }
