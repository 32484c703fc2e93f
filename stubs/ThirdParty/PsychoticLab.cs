// Stand-in for the PsychoticLab asset namespace: the game only names it in using directives, so it stays empty.
namespace PsychoticLab
{
	internal static class Placeholder
	{
	}
}
