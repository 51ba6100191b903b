/*
 * Schedules local notifications through SimpleAndroidNotifications when the app loses focus, and
 * cancels all of them when focus returns. On focus loss, FocusIsLost always queues the
 * return-to-game and premium-sale reminders. It adds construction, production and VIP reminders
 * only when the player is not visiting another hospital. Every notification goes through
 * SetNotificationParamsAndSchedule, which uses the NotificationType value as its id, so all
 * notifications of one type share a single id. Delays are in seconds from the moment of
 * scheduling.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class NotificationsManager
{
	public const float MinMedicalStoreProductionTimeMinutesForNotification = 15f;
	public const long MinVipPatientTimeForNotification = 600;

    /// <summary>
    /// The numeric values become notification ids, so changing one changes the id that is
    /// scheduled.
    /// </summary>
    enum NotificationType
    {
		None = 0,
		OneDayReminder = 1,
		BuildingFinished = 2,
		OneWeekReminder = 3,	
		ShortAwayReminder = 4,
		MedicalStoreReminder = 5,
		CraftingReminder = 6,
		ResearchFinishedReminder = 7,
		VipArrivedReminder = 8,
		PremiumSaleReminder = 9,
		TwoWeekReminder = 10,
		MaxAwayReminder = 11,
    }

    private static NotificationsManager instance;

    public static NotificationsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NotificationsManager();
            }
            return instance;
        }
    }

	void Start()
    {
		ClearNotifications();
	}

    /// <summary>
    /// Every return-to-game reminder uses the same title and message. Only the id and the delay
    /// differ.
    /// </summary>
    void SendReturnToGameReminder(NotificationType reminderType, long secsDelay)
    {
        int  id = (int) reminderType;
        var title = LocalizationManager.GetText("NOTIFICATIONS_DREAMHOSPITAL_HEADLINE");
        var message = LocalizationManager.GetText("NOTIFICATIONS_PATIENTSNEEDYOU_TEXT");

        SetNotificationParamsAndSchedule(id, title, message, secsDelay);
    }

    /// <summary>
    /// The localized text is a format string, and the building name replaces its {0} placeholder.
    /// Every building uses the same BuildingFinished id.
    /// </summary>
    public void SendLocalNotificationBuildingFinished(string buildingName, int delaySec)
    {
        int id = (int)NotificationType.BuildingFinished;
        var title = LocalizationManager.GetText("NOTIFICATIONS_DREAMHOSPITAL_HEADLINE");

        string text = LocalizationManager.GetText("NOTIFICATIONS_BUILDINGFINISHED_TEXT");
        var message = string.Format(text, buildingName);

        SetNotificationParamsAndSchedule(id, title, message, delaySec);
	}

	public void SendShortAwayReminder()
	{
		int id = (int)NotificationType.ShortAwayReminder;
        var title = LocalizationManager.GetText("NOTIFICATIONS_DREAMHOSPITAL_HEADLINE");
        var message = LocalizationManager.GetText("NOTIFICATIONS_COLLECTINCOME_TEXT");

        long delaySec = 14400; //four hours
		SetNotificationParamsAndSchedule(id, title, message, delaySec);
	}

	public void SendMedicalStoreProductionReminder()
	{
		int id = (int)NotificationType.MedicalStoreReminder;
        var title = LocalizationManager.GetText("NOTIFICATIONS_DREAMHOSPITAL_HEADLINE");
        var text = LocalizationManager.GetText("NOTIFICATIONS_SUPPLIESARRIVED_TEXT");

        long delaySec = 3600; //1hour
		SetNotificationParamsAndSchedule(id, title, text, delaySec);
	}

	public void SendCraftingProductionReminder()
	{
		int id = (int)NotificationType.CraftingReminder;
        var title = LocalizationManager.GetText("NOTIFICATIONS_DREAMHOSPITAL_HEADLINE");
        var text = LocalizationManager.GetText("NOTIFICATIONS_CRAFTINGARRIVED_TEXT");

        long delaySec = 3600; //1hour
		SetNotificationParamsAndSchedule(id, title, text, delaySec);
	}

    public void SendVipArrivedReminder( long delaySec )
    {
        int id = (int)NotificationType.VipArrivedReminder;
        var title = LocalizationManager.GetText("NOTIFICATIONS_DREAMHOSPITAL_HEADLINE");
        var text = LocalizationManager.GetText("NOTIFICATIONS_VIPARRIVED_TEXT");

        SetNotificationParamsAndSchedule(id, title, text, delaySec);
    }

    public void CheckPremiumSaleReminder()
    {
        if ( !PremiumSaleManager.Instance.IsCurrentSaleActive() )
        {
            return;
        }

        PremiumSale sale = PremiumSaleManager.Instance.CurrentSale;
        if ( sale == null )
        {
            return;
        }

        // The reminder is set for 24 hours before the sale ends. If that moment has already
        // passed, nothing is scheduled. For example, a sale ending in 30 hours gives a delay of
        // about 6 hours.
        DateTime reminderTime = sale.SaleTimer.EndTime.AddHours( -24 );
        if ( reminderTime < TimeManager.Now)
        {
            return;
        }

        int id = (int)NotificationType.PremiumSaleReminder;
        var title = LocalizationManager.GetText("NOTIFICATIONS_DREAMHOSPITAL_HEADLINE");
        var text = LocalizationManager.GetText("NOTIFICATIONS_PREMIUM_SALE_ENDING_TEXT");

        long delaySec = (long) TimeManager.GetSecondsUntil(reminderTime);
        SetNotificationParamsAndSchedule(id, title, text, delaySec);
    }

    void SendReturnToGameReminders()
    {
        CheckShortAwayColectIncomeReminder();
        //One day
        SendReturnToGameReminder(NotificationType.OneDayReminder, 86400);
        //One week
        SendReturnToGameReminder(NotificationType.OneWeekReminder, 604800);
        //Two weeks
        SendReturnToGameReminder(NotificationType.TwoWeekReminder, 1209600);
        //Max Away (Approx 23 days)
        SendReturnToGameReminder(NotificationType.MaxAwayReminder, 1987200);
    }

    /// <summary>
    /// Only players below level 9 get the four-hour collect-income reminder.
    /// </summary>
    void CheckShortAwayColectIncomeReminder()
    {
        if ( PlayerProfile.CurrentPlayer.Level < 9 )
        {
            SendShortAwayReminder();
        }
    }

	void CheckConstructionReminder()
    {
		foreach (var room in RoomManager.ConstructionSites)
        {
			if(room.IsUnderConstruction)
            {
				var secondsRemaining = (int) room.ConstructionTimer.TimeRemaining;
				// Only sites with more than 900 seconds (15 minutes) left get a reminder. The
				// remaining time is truncated to whole seconds first.
				if(secondsRemaining > 900)
                {
					SendLocalNotificationBuildingFinished(room.GetName(), secondsRemaining);
				}
			}
		}
	}

    void CheckVipPatientReminder()
    {
        // -1 means no qualifying slot has been found yet. Occupied slots that are not tracking a
        // patient and have more than MinVipPatientTimeForNotification (600 s) left are candidates,
        // and the smallest remaining time among them is kept.
        long minRemainingTime = -1;
        // FIND MIN return time from Vip patients in ambulance parking slots
        for ( int i = 0, count = SpecialPatientGenerator.GetGenerator( PatientClass.Vip ).GetAmbulanceSlotsCount(); i < count; i++ )
        {
            AmbulanceSlot slot = SpecialPatientGenerator.GetGenerator( PatientClass.Vip ).GetAmbulanceSlot( i );
            if ( !slot.IsAvailable && !slot.IsTrackingPatient )
            {
                long returnTimeRem = (long)slot.ReturnTime.TimeRemaining;
                if ( returnTimeRem > MinVipPatientTimeForNotification ) 
                {
                    if ( minRemainingTime < 0 || returnTimeRem < minRemainingTime )
                    {
                        minRemainingTime = returnTimeRem;
                    }
                }
            }
        }

        // Any kept value already exceeds 600, so this fails only when no slot qualified. The
        // reminder fires 120 seconds early. For example, slots with 900 s and 1500 s left give a
        // delay of 780 s.
        if ( minRemainingTime > MinVipPatientTimeForNotification )
        {
            SendVipArrivedReminder( minRemainingTime - 120 );
        }

    }

	void CheckStoreProductionReminder()
    {
        // Crafting slots are checked first. If either crafting list qualifies, the crafting
        // reminder is sent and the warehouse is not checked, so at most one of the two reminders
        // is scheduled.
        bool productionTimeOk = CheckSlotsProduction(ResearchCraftManager.Instance.TimedProduction.ProductionSlots) ||
                                CheckSlotsProduction(ResearchCraftManager.Instance.InstantProduction.ProductionSlots);

        if (productionTimeOk)
        {
            SendCraftingProductionReminder();
            return;
        }

		productionTimeOk = CheckSlotsProduction(Warehouse.PlayerWarehouse.Production.ProductionSlots);
        if (productionTimeOk)
        {
			SendMedicalStoreProductionReminder();
		}
	}

	/// <summary>
	/// Returns true as soon as one occupied slot holds an item whose production time is at least
	/// MinMedicalStoreProductionTimeMinutesForNotification (15). Empty slots are ignored.
	/// </summary>
	bool CheckSlotsProduction(System.Collections.Generic.List<WarehouseProductionSlot> slots)
	{
        for (int i = 0; i < slots.Count; i++)
        {
			var slot = slots[i];
			if (!slot.IsAvailable)
            {
				var itemType = slot.ItemType;
				var productionTime = WarehouseItemDefinition.GetItemProductionTime(itemType);
				if (productionTime >= MinMedicalStoreProductionTimeMinutesForNotification)
                {
					return true;
				}
			}
		}
		
		return false;
	}

    void SetNotificationParamsAndSchedule(int id, string title, string body, long delay)
    {
        NotificationParams param = new NotificationParams();
        param.Id = id;
        // The delay is read as seconds.
        param.Delay = TimeSpan.FromSeconds(delay);
        param.Title = title;
        param.Message = body;
        param.Ticker = LocalizationManager.GetText("NOTIFICATIONS_NOTIFICATION");
        param.Sound = true;
        param.Vibrate = true;
        param.Light = true;
        param.SmallIcon = NotificationIcon.Bell;
        param.LargeIcon = "app_icon";

        NotificationManager.SendCustom(param); 
    }

    /// <summary>
    /// Nothing is scheduled when the game loop is not running. The last three checks depend on the
    /// player's own hospital, so they are skipped while GameStateManager.IsVisitingHospital is
    /// true.
    /// </summary>
    public void FocusIsLost()
    {
        if (!GameLoopController.ShouldRunUpdate())
        {
            return;
        }

        SendReturnToGameReminders();
        CheckPremiumSaleReminder();

        if (!GameStateManager.IsVisitingHospital)
        {
            CheckConstructionReminder();
            CheckStoreProductionReminder();
            CheckVipPatientReminder();
        }
    }

    /// <summary>
    /// Cancels everything scheduled on focus loss, so no reminders fire while the player is back in
    /// the game.
    /// </summary>
    public void FocusIsGained()
    {
        ClearNotifications();
    }

    private void ClearNotifications()
    {
        NotificationManager.CancelAll();
    }
}
