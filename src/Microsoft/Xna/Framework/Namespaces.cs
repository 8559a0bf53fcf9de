// Namespaces the game only names in using directives; nothing of them is used.
namespace Microsoft.Xna.Framework.GamerServices { }
namespace Microsoft.Xna.Framework.Storage { }
