/*
 * Does nothing for every IPersonUIController call: it ignores the person and images given and
 * shows no UI.
 */
using UnityEngine;

namespace WorldUI
{
    public class PatientUIControllerDummy : IPersonUIController
    {
        public PatientUIControllerDummy()
        {
        }

        public void Init(Person person)
        {
        }

        public void ShowThoughtBubble(bool positive, Sprite thoughtImage)
        {
        }

        public void Destroy()
        {
        }

        public void ShowCommentBubble()
        {
        }
    }
}
