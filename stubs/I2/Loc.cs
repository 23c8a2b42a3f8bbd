// Stand-in for I2 Localization's I2.Loc namespace: the game only imports it.
namespace I2.Loc
{
	// An empty namespace is not written into the assembly, so `using I2.Loc;` elsewhere would not compile; this type keeps it there.
	internal static class Keep { }
}
