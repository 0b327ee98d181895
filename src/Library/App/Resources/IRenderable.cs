/*
 * Declares one read-write boolean, IsRendered, that implementing types must expose.
 */
namespace App.Resources {
    internal interface IRenderable {
        bool IsRendered { get; set; }
    }
}
