// Stands in for Unity's engine: namespace placeholder until the engine stand-in is written.
namespace UnityEngine { }
