// The types under MyGame/ are declared in namespace MyGame, and the files that use them name them
// without it.
global using MyGame;
