// Plain stand-in for the Boo.Lang library: AI_0Script and AI_1Script import the namespace and use nothing from it.
namespace Boo.Lang { }
