using UnityEngine;

// The framework's UI components that the Linker components of OBTAVEL.Linker derive from; the game
// uses none of their behaviour.
namespace OBTAVEL
{
    public class Alignment : MonoBehaviour { }

    public class CanvasBlocker : MonoBehaviour { }

    public class DialoguePanel : MonoBehaviour { }

    public class QuitMenu : MonoBehaviour { }

    public class SettingsPanel : MonoBehaviour { }
}

namespace OBTAVEL.Localization
{
    public class LangButton : MonoBehaviour { }

    public class LangToggle : MonoBehaviour { }

    public class SlidingPanel : MonoBehaviour { }
}
