// The game's namespaces that are only named in using directives; nothing of them is used.
namespace XmasWizard { }
namespace MadCommons { }
namespace Platformer.GFX { }
namespace Platformer.Entities { }
namespace Platformer.Hud { }
namespace Platformer.Helpers { }
namespace Platformer.Xml { }
namespace Platformer.UI.Controls { }
namespace Platformer.Particles.ParticleEffects { }
