// Stand-in for Mono.Android: the device host may read the device state.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Host")]
