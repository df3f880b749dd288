/*
 * Describes one PK room ticket option: room type, scene, ticket costs, status, sign-up index,
 * count and display texts.
 */
using UnityEngine;
using System;
using Zalretec;
using DG.Tweening;

[Serializable]
public class PKTicketInfo
{
    public int roomType;

    public SceneDetailType type;

    public IdWithCount[] tickets;

    public int status;

    public int pvpSignupInfoIndex;

    public int count;

    public string desc;

    public string roomMinDesc;
}
