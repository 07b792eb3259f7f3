/*
 * Exposes the release number and changelist constants, joined by Full as "Number (Changelist)".
 */
using System;
using UnityEngine;

public class Version
{
	public static string Full {
		get { return Number + " (" + Changelist + ")"; }
	}

	public const string Number = "1.5.2";
	public const string Changelist = "2822";
}
