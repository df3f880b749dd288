/*
 * Typed reply wrapping a union goods list response body.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseUnionGoodsList
{
    public string type;
    public HttpServerResponseUnionGoodsListResponse respones;
}
