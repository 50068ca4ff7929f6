/*
 * Renders the current fishing condition into three panels and a scenery image. A pending weather
 * condition on PlayRecord is first copied into the fishing condition and then cleared, so it is
 * applied once. Month and time of day form the month label, and the time of day also picks the
 * scenery photo. The weather string is mapped to an icon sprite, and the temperature is shown in
 * degrees. UpdatePortrait reruns the same update.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using net.dallelin.luregirlsconverter.api;
using net.dallelin.luregirlsconverter.model;

public class FishingConditionPanel : MonoBehaviour {
	public RectTransform panelMonth;
	public RectTransform panelWeather;
	public RectTransform panelTemperature;

	// Use this for initialization
	void Start () {
		this.UpdatePanel ();
	}

	public void UpdatePanel () {
		PlayRecord record = PlayRecord.Instance;
		if (null != record) {
			WeatherCondition weatherCondition = record.weatherCondition;
			FishingCondition condition = record.fishingCondition;
			if (null != weatherCondition) {
				condition.month = weatherCondition.month;
				condition.timePeriod = weatherCondition.timePeriod;
				condition.weather = weatherCondition.weather;
				condition.temperature = weatherCondition.temperature;
				// Clearing the pending condition makes later calls reuse the fishing condition
				// instead of copying again.
				record.weatherCondition = null;
			}
			StringBuilder builder = new StringBuilder();

			long month = condition.month;
			// A null time period counts as morning; any value other than "morning" is treated as
			// evening for both the label and the photo.
			String timePeriod = condition.timePeriod ?? "morning";
			builder.Append (month).Append ("月 ").Append (timePeriod.Equals("morning") ? "朝" : "夕");
			panelMonth.transform.Find ("Text").GetComponent<Text> ().text = builder.ToString ();

			Image scenery = this.transform.Find ("Panel Scenery").GetComponent<Image> ();
			scenery.sprite = ConsoleUtil.Instance.GetSprite (timePeriod.Equals("morning") ? "photo-01" : "photo-02");

			var weatherMap = new Dictionary<String, String> ();
			weatherMap.Add ("clear", "wether-01");
			weatherMap.Add ("gray", "wether-02");
			weatherMap.Add ("rain", "wether-03");
			weatherMap.Add ("snow", "wether-04");
			
			Image weather = panelWeather.GetComponent<Image>();
			// Null weather falls back to "clear"; a value outside the four keys makes the
			// dictionary indexer throw.
			weather.sprite = ConsoleUtil.Instance.GetSprite(weatherMap[condition.weather ?? "clear"]);

			// The builder is emptied so the same instance can build the temperature text.
			builder.Remove (0, builder.Length);

			// Temperature is kept in tenths of a degree, e.g. 235 is shown as "23.5℃".
			double temperature = condition.temperature * 0.1;
			builder.Append (temperature.ToString("F1")).Append ("℃");
			panelTemperature.transform.Find ("Text").GetComponent<Text> ().text = builder.ToString ();

		}
	}

	public void UpdatePortrait() {
		UpdatePanel ();
	}
}
