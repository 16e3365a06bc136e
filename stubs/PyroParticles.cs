// Stand-in for the particle package (DigitalRuby.PyroParticles): the game imports its namespace and calls nothing,
// so it holds one empty type, as a namespace with no type is not seen from another assembly.
namespace DigitalRuby.PyroParticles
{
    class Namespace { }
}
