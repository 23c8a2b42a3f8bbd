// Stand-in for the device's native platform bridge (Core.Reg.PlatformAPI): events are printed, and there is no store, so a purchase answers unpaid.
using System;
using System.Globalization;
using UnityEngine;

namespace Core.Reg
{
	public static class PlatformAPI
	{
		static bool storePays;

		// Only a test may make the store answer paid.
		public static void SetStorePaysForTests(bool paid) => storePays = paid;

		public static void Initialize() { }
		public static void HidePlatformSplash() { }
		public static void ReportEvent(string eventName, string label, string value) => Console.WriteLine($"event: {eventName} {label} {value}");
		public static void ReportRealTimeEvent(string eventName, float value, string label) =>
			Console.WriteLine($"event: {eventName} {value.ToString(CultureInfo.InvariantCulture)} {label}");
		public static string GetSkuPrice(string sku) => null;
		public static void ContactUs() => Console.WriteLine("ContactUs: no mail here");

		// The store answers on the next frame.
		public static void Purchase(string sku, Action<bool> onResult) => Engine.later.Add(() => onResult(storePays));
	}
}
