/*
 * Per-build iOS identity data for one puppet variant: ids, logo, icon, product name, bundle id,
 * channel and URL scheme.
 */
using UnityEngine;
using System;

[Serializable]
public class PuppetInfo
{
	public string id;

	public PuppetIdentifier type;

    public string logoImageId;

    public string iosAppId;

    public Texture2D appIcon;

    public string iosProductName;

    public string iosBundleIdentifier;

    public string channelId;

    public string urlschemeName;
}
