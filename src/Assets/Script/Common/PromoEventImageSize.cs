/*
 * The two image sizes a promo event can use.
 */
using UnityEngine;

public enum PromoEventImageSize
{
    SMALL,
    LARGE,
}
