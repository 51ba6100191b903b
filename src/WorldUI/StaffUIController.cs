/*
 * Shows a staff member's world-space rest and unhappy bubbles. Init stores the person and the
 * Staff cast, finds both bubbles by name and wires their buttons to open the staff details. Each
 * FixedUpdate shows or hides the bubbles from the staff member's resting and happiness state, then
 * sets the unhappy bubble's anchored position and tilt. ShowThoughtBubble and ShowCommentBubble do
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace WorldUI
{
    public class StaffUIController : MonoBehaviour, IPersonUIController
    {
        private GameObject restThoughtBubble;
        private GameObject unhappyThoughtBubble;
        private RectTransform unhappyThoughtBubbleRect;

        [SerializeField]
        private bool StopRotatingBubble;

        private Person person;
        /// <summary>
        /// Null when the person is not Staff; every refresh and click handler then returns early.
        /// </summary>
        private Staff staff;
            
        /// <summary>
        /// An anchored UI position paired with a rotation about Z, applied in degrees through
        /// localEulerAngles.
        /// </summary>
        class BubblePosition
        {
            public Vector2 Position;
            public float ZRotation;

            public BubblePosition(Vector2 position, float zRotation)
            {
                this.Position = position;
                this.ZRotation = zRotation;
            }
        }

        /// <summary>
        /// The fallback placement: slightly right of center, below the anchor, with no tilt.
        /// </summary>
        private static BubblePosition DefaultPosition = new BubblePosition(new Vector2(0.060f, -0.75f), 0);

        /// <summary>
        /// Each listed room type carries two placements, each with its own offset and tilt.
        /// </summary>
        private static Dictionary<RoomType, List<BubblePosition>> UnhappyBubbleOffsets = new Dictionary<RoomType, List<BubblePosition>>
        {
            {RoomType.Ultrasound, new List<BubblePosition> {
                new BubblePosition(new Vector2(0.629f, -1.197f), -54f),
                new BubblePosition(new Vector2(-0.627f, -1.198f), 52.6f),
            }},
            {RoomType.Treatment, new List<BubblePosition> {
                new BubblePosition(new Vector2(0.470f, -0.870f), -40.7f),
                new BubblePosition(new Vector2(-0.445f, -0.857f), 34.4f),
            }},
            {RoomType.Recovery, new List<BubblePosition> {
                new BubblePosition(new Vector2(0.604f, -1.146f), -40.55f),
                new BubblePosition(new Vector2(-0.604f, -1.118f), 42.43f),
            }},
            {RoomType.Reception, new List<BubblePosition> {
                new BubblePosition(new Vector2(-0.143f, -0.889f), 0),
                new BubblePosition(new Vector2(0.157f, -0.955f), 0),
            }},
        };

        public void Destroy()
        {
            // Only deactivates the bubbles; their objects are not destroyed.
            if (restThoughtBubble != null)
                restThoughtBubble.gameObject.SetActive(false);

            if (unhappyThoughtBubble != null)
                unhappyThoughtBubble.gameObject.SetActive(false);
        }

        public void Init(Person person)
        {
            this.person = person;
            this.staff = person as Staff;

            FetchUIElements();
        }

        private void FetchUIElements()
        {
            // A missing bubble is logged as an error and its field is left null.
            Transform thoughtBubbleRect = transform.FindDeepChild("RestThoughtBubble");
            if (thoughtBubbleRect != null)
                restThoughtBubble = thoughtBubbleRect.gameObject;
            else
                Debug.LogError("Couldn't find rest thought bubble for staff UI controller!");

            thoughtBubbleRect = transform.FindDeepChild("UnhappyBubble");
            if (thoughtBubbleRect != null)
			{
                unhappyThoughtBubble = thoughtBubbleRect.gameObject;
				unhappyThoughtBubbleRect = thoughtBubbleRect.GetComponent<RectTransform>();
			}
            else
                Debug.LogError("Couldn't find unhappy thought bubble for staff UI controller!");

            if (restThoughtBubble != null)
            {
                Button thoughtButton = restThoughtBubble.GetComponent<Button>();
                if (thoughtButton != null)
                {
                    thoughtButton.onClick.AddListener(ThoughtBubbleClicked);
                }
            }

            if (unhappyThoughtBubble != null)
            {
                Button thoughtButton = unhappyThoughtBubble.GetComponent<Button>();
                if (thoughtButton != null)
                {
                    thoughtButton.onClick.AddListener(ThoughtBubbleClicked);
                }
            }
        }

        public void ShowCommentBubble()
        {
        }
        public void ShowThoughtBubble(bool positive, Sprite thoughtImage)
        {
        }

        private void ThoughtBubbleClicked()
        {
            if (staff == null)
                return;

            GameController.Instance.DetailsTapped(staff);
            UIController.Instance.UpdateUIState();
        }

        private void FixedUpdate()
        {
            RefreshRestingBubble();
            RefreshUnhappyBubble();

            UpdateUnhappyBubblePosition();
        }

        private void RefreshRestingBubble()
        {
            if (staff == null)
                return;

            // Handymen ignore resting: their bubble is shown exactly while they have no assigned
            // room, even while visiting.
            bool shouldBeOpen = staff.IsResting && !GameStateManager.IsVisitingHospital;
            if (staff.PersonType == PersonType.Handyman)
                shouldBeOpen = staff.AssignedRoom == null;

            if (restThoughtBubble != null && restThoughtBubble.activeSelf != shouldBeOpen)
            {
                restThoughtBubble.gameObject.SetActive(shouldBeOpen);
            }
        }

        private void RefreshUnhappyBubble()
        {
            if (staff == null)
                return;

            // Hidden while resting, so for staff other than handymen the rest and unhappy bubbles
            // are never open together.
            bool shouldBeOpen = staff.IsUnhappy && !staff.IsResting && !GameStateManager.IsVisitingHospital;

            if (unhappyThoughtBubble != null && unhappyThoughtBubble.activeSelf != shouldBeOpen)
            {
                unhappyThoughtBubble.gameObject.SetActive(shouldBeOpen);
            }
        }

        private void UpdateUnhappyBubblePosition()
        {
            if (StopRotatingBubble)
                return;

            if (staff == null)
                return;

            BubblePosition roomOffset = null;

            // Decide base default on doctor's room
            Room currentTarget = staff.CurrentTargetRoom;
            if (currentTarget != null)
            {
                roomOffset = GetRoomUnhappyBubbleOffset(currentTarget.RoomType, currentTarget.CurrentItemRotation);
            }

            if (unhappyThoughtBubbleRect != null)
            {
                // GetRoomUnhappyBubbleOffset as shown returns null, so this always resolves to
                // DefaultPosition.
                if (roomOffset == null)
                    roomOffset = DefaultPosition;

                unhappyThoughtBubbleRect.anchoredPosition = roomOffset.Position;

                var newAngles = new Vector3(0, 0, roomOffset.ZRotation);
                // Only Z is rotated, so the bubble tilts within the canvas plane.
                unhappyThoughtBubbleRect.localEulerAngles = newAngles;
            }

        }

        private BubblePosition GetRoomUnhappyBubbleOffset(RoomType roomType, ItemRotation rotation)
        {
            // Returns null for any room type and rotation.
            return null;
        }
    }
}
