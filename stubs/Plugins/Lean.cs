namespace Lean { }
