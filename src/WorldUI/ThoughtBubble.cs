/*
 * Moves the pooled bubble to a thought's world position, sets its icon by thought type, and sets a
 * blue background for positive thoughts or red otherwise. A null thought only clears Thought and
 * leaves the old position and sprites.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WorldUI
{
    /// <summary>
    /// A pooled world bubble showing one recorded patient thought at the place it was thought.
    /// </summary>
    public class ThoughtBubble : MonoPoolObject
    {
        public Image ThoughtImage;
        public Image BackgroundImage;

        public PatientThought Thought { get; private set; }

        public void Refresh(PatientThought thought)
        {
            Thought = thought;
            if (thought == null)
            {
                return;
            }
            transform.position = thought.Position;
            if (ThoughtImage != null)
            {
                ThoughtImage.sprite = PatientThoughtManager.GetSpriteForThought(thought.ThoughtType);
            }
            // Without a ResourcesManager instance the background keeps its previous sprite.
            if (BackgroundImage != null && ResourcesManager.Instance != null)
            {
                BackgroundImage.sprite = thought.IsPositive ? ResourcesManager.Instance.ThoughtBlueBgSprite : ResourcesManager.Instance.ThoughtRedBgSprite;
            }
        }
    }
}
