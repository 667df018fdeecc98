// Stand-in for the SystemExtensityLibrary namespace that FixedRelativePosition imports; nothing of it is used.
namespace SystemExtensityLibrary { }
