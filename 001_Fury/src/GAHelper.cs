/*
 * Forwards an analytics event to the GA category picked by type, tagging it with the current level
 * from KYDataManager.
 */
using UnityEngine;
using GA;

public class GAHelper {
	public enum GA_Type
	{
		Business,
		Design,
		Quality
	};

	public static void send(GA_Type type, string eventName, int nValue = 0, string sValue = "", float x = 0, float y = 0, float z = 0)
	{
		int level = KYDataManager.getInstance().currentLevel();
		if (type == GA_Type.Business) {
			// Business events carry nValue as a USD amount.
			GA.API.Business.NewEvent (eventName, "USD", nValue, level, 0f, 0f);
		} else if (type == GA_Type.Design) {
			GA.API.Design.NewEvent (eventName, nValue, level, 0f, 0f);
		} else if (type == GA_Type.Quality) {
			// Quality events send sValue in place of nValue.
			GA.API.Quality.NewEvent (eventName, sValue, level, 0f, 0f);
		}
	}
}
