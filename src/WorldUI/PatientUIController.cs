/*
 * Shows a patient's world-space UI: a blocker panel, a cure-status icon, a selection marker and a
 * timed thought bubble. Init stores the person, finds the child objects by name and hides the
 * panels, and Start wires their buttons to BubbleClicked. Each FixedUpdate then recomputes whether
 * the blocker, cure-status and selection panels should be visible from the patient's state and
 * UIStateManager.DisplayMode. ShowThoughtBubble shows an image for three seconds through a
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace WorldUI
{
    public class PatientUIController : MonoBehaviour, IPersonUIController
    {
        // State Image Icons
        private GameObject uiCanvas;
        /// <summary>
        /// Each element stays null if its named child is not found, and every use below checks for
        /// null first.
        /// </summary>
        private GameObject thoughtPanel;
        private Image thoughtPanelImage;
        private Image thoughtPanelBgImage;
        private GameObject blockerPanel;
        private GameObject cureStatusPanel;
        private Image cureStatusImage;
        private GameObject selectionIndicatorPanel;

        public Person Person;

        public void Init(Person person)
        {
            Person = person;

            FetchUIElements();

            // The thought bubble starts hidden until ShowThoughtBubble opens it.
            ToggleThoughtPanel(false);

            // While visiting a hospital the whole canvas is disabled, so none of the panels appear
            // even though they are still refreshed.
            if (GameStateManager.IsVisitingHospital)
            {
                if (uiCanvas != null)
                    uiCanvas.gameObject.SetActive(false);
                return;
            }
        }

        public void Start()
        {
            // The button fields are only filled by Init, so listeners are attached only if Init
            // has run before Start.
            AddButtonListeners();
        }

        private void FetchUIElements()
        {
            Transform panelRect;
            panelRect = transform.FindDeepChild("Canvas");
            if (panelRect != null)
                uiCanvas = panelRect.gameObject;

            panelRect = transform.FindDeepChild("ThoughtPanel");
            if (panelRect != null)
                thoughtPanel = panelRect.gameObject;

            panelRect = transform.FindDeepChild("SelectionIndicatorPanel");
            if (panelRect != null)
                selectionIndicatorPanel = panelRect.gameObject;

            panelRect = transform.FindDeepChild("CureStatusPanel");
            if (panelRect != null)
			{
                cureStatusPanel = panelRect.gameObject;
			}
			
			if (cureStatusPanel != null)
			{
                // CureStatusImage is searched only under the cure status panel, so it needs that
                // panel to have been found.
                panelRect = cureStatusPanel.transform.FindDeepChild("CureStatusImage");
                if (panelRect != null)
                {
                    cureStatusImage = panelRect.GetComponent<Image>();
                }
			}

            panelRect = transform.FindDeepChild("BlockedPanel");
            if (panelRect != null)
                blockerPanel = panelRect.gameObject;

            if (thoughtPanel != null)
            {
                // The bubble background and face icon are searched only inside the thought panel.
                panelRect = thoughtPanel.transform.FindDeepChild("ThoughtBubbleBg");
                if (panelRect != null)
                    thoughtPanelBgImage = panelRect.GetComponent<Image>();

                panelRect = thoughtPanel.transform.FindDeepChild("FaceIcon");
                if (thoughtPanelImage == null)
                    thoughtPanelImage = panelRect.GetComponent<Image>();
            }

            // Starts with the thought, cure-status and blocker panels hidden, so nothing shows
            // until FixedUpdate decides otherwise.
            ResetUIElements();
        }

        private void AddButtonListeners()
        {
            if (blockerPanel != null)
            {
                Button blockerButton = blockerPanel.GetComponentInChildren<Button>();
                if (blockerButton != null)
                {
                    blockerButton.onClick.AddListener(BubbleClicked);
                }
            }

            if (thoughtPanel != null)
            {
                Button thoughtPanelButton = thoughtPanel.GetComponent<Button>();
                if (thoughtPanelButton != null)
                {
                    thoughtPanelButton.onClick.AddListener(BubbleClicked);
                }
            }

            if (cureStatusPanel != null)
            {
                Button healPanelButton = cureStatusPanel.GetComponent<Button>();
                if (healPanelButton != null)
                {
                    healPanelButton.onClick.AddListener(BubbleClicked);
                }
            }
        }

        private void ResetUIElements()
        {
            if (thoughtPanel != null)
                thoughtPanel.SetActive(false);

            if (cureStatusPanel != null)
                cureStatusPanel.SetActive(false);

            if (blockerPanel != null)
                blockerPanel.SetActive(false);
        }

        public void Destroy()
        {
            // Only hides the panels; the GameObject itself is left in place.
            ResetUIElements();
        }

        public void FixedUpdate()
        {
            // Runs every physics step, so the panels follow patient state changes without events.
            RefreshBlockerPanel();
            ToggleCuredPanel();
            ToggleSelectionPanel();
        }

        // ------------------ UI STATE CONTROLS --------------------

        private void RefreshBlockerPanel()
        {
            // A person that is not a Patient leaves the blocker panel unchanged.
            Patient patient = Person as Patient;

            if (patient == null)
                return;

            bool shouldBeOpen = false;

            // For special illnesses the panel mirrors the Blocked state in every display mode. For
            // other illnesses it opens only in Alerts mode while a blocker is set.
            if (patient.IsIllnessSpecial)
            {
                shouldBeOpen = patient.CurrentPatientState == Patient.PatientState.Blocked;
            }
            else
            {
                if (UIStateManager.DisplayMode == UIDisplayMode.Alerts && patient.CurrentBlocker != null)
                {
                    shouldBeOpen = true;
                }
            }

            // SetActive is called only when the visibility actually changes.
            if (blockerPanel != null && blockerPanel.activeSelf != shouldBeOpen)
            {
                blockerPanel.SetActive(shouldBeOpen);
            }
        }

        private void ToggleCuredPanel()
        {
            Patient patient = Person as Patient;

            if (patient != null)
            {
                var sprite = GetPatientStatusSprite(patient);

                // No sprite, nothing to show
                bool shouldBeOpen = sprite != null;

                // Nope, not in the default display mode or in a room
                if (UIStateManager.DisplayMode != default(UIDisplayMode) || patient.CurrentPersonState == Person.PersonState.RoomInteracting)
                    shouldBeOpen = false;

                if (cureStatusPanel != null)
                    cureStatusPanel.gameObject.SetActive(shouldBeOpen);

                // The sprite is replaced only while the panel is visible.
                if (shouldBeOpen && cureStatusImage != null)
                {
					cureStatusImage.sprite = sprite;
                }
            }
        }

        private static Sprite GetPatientStatusSprite(Patient patient)
        {
            Sprite spriteToShow = null;

            // Checked in priority order: angry leaving, then cured and leaving (happy if cured
            // successfully, otherwise sad-angry), then low health.
            if (patient.IsAngrilyLeaving)
            {
                spriteToShow = ResourcesManager.Instance.PatientAngrySprite;
            }
            else if (patient.IsCured() && patient.CurrentPatientState == Patient.PatientState.Leaving)
            {
                if (patient.IsCuredSuccessfully)
                    spriteToShow = ResourcesManager.Instance.PatientHappySprite;
                else
                    spriteToShow = ResourcesManager.Instance.PatientSadAngrySprite;
            }
            // Patient dying sprite.
            else if (patient.Health <= patient.MaxHealth * GalvoviaSettings.PatientLowHealthIndicator && !patient.IsIllnessSpecial)
            {
                spriteToShow = ResourcesManager.Instance.PatientDyingSprite;
            }
            return spriteToShow;
        }

        private void ToggleSelectionPanel()
        {
            // Selected when this controller's person equals GameController's current person; this
            // is rechecked every physics step.
            bool shouldBeOpen = Person.Equals(GameController.Instance.CurrentPerson);

            if (selectionIndicatorPanel != null)
                selectionIndicatorPanel.SetActive(shouldBeOpen);

        }
        
        public void ShowThoughtBubble(bool positive, Sprite thoughtImage)
        {
            if (!ShouldShowUI())
            {
                return;
            }

            // Any missing panel, image or sprite makes the call do nothing.
            if (thoughtPanel == null || thoughtPanelImage == null || thoughtPanelBgImage == null || thoughtImage == null)
                return;

            if (positive)
                thoughtPanelBgImage.color = Color.white;
            else
                thoughtPanelBgImage.color = Color.red;

            thoughtPanelImage.sprite = thoughtImage;

            ToggleThoughtPanel(true);
            // Each call starts its own timer and earlier timers are not stopped, so whichever
            // expires first hides the bubble.
            StartCoroutine(HideThoughtPanel(3f));
        }

        private IEnumerator HideThoughtPanel(float time)
        {
            // A time of zero or less, or a missing panel, ends the coroutine without hiding
            // anything.
            if (time <= 0 || thoughtPanel == null)
                yield break;

            float endTime = Time.time + time;
            // Checks every 0.25 s, so hiding can happen up to about 0.25 s after endTime. For
            // example, a call at t=10 with time 3 hides at the first check at or after t=13.
            WaitForSeconds wait = new WaitForSeconds(0.25f);

            while (Time.time < endTime)
            {
                yield return wait;
            }

            ToggleThoughtPanel(false);
        }

        private void ToggleThoughtPanel(bool flag)
        {
            if (thoughtPanel != null)
                thoughtPanel.SetActive(flag);
        }

        public void ShowCommentBubble()
        {
        }

        public bool ShouldShowUI()
        {
            // No bubbles while loading, simulating time or visiting, or when no person is set.
            if (Person == null || GameStateManager.IsLoadingHospital ||
                GameStateManager.IsSimulatingTime || GameStateManager.IsVisitingHospital)
                return false;

            Patient patient = Person as Patient;
            // Patients who are leaving or interacting in a room get no thought bubble.
            if (patient.CurrentPatientState == Patient.PatientState.Leaving ||
                patient.CurrentPatientState == Patient.PatientState.RoomInteracting)
                return false;

            return true;
        }

        public void BubbleClicked()
        {
            if (Person == null)
                return;

            // Opens the details for this person, then refreshes the UI state.
            GameController.Instance.DetailsTapped(Person);
            UIController.Instance.UpdateUIState();
        }
    }
}
