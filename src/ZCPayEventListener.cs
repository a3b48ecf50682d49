/*
 * Static order id and price amount, readable and writable program-wide; no behaviour.
 */
using UnityEngine;
using System;

public class ZCPayEventListener : MonoBehaviour
{
	public static String orderId;
	public static float priceAmount;
}
