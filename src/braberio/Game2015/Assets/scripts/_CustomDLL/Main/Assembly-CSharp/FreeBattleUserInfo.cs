/*
 * Holds one opponent's free-battle profile with setters that are private to the class: name,
 * rating, period, win and loss counts, rival flag and emblem parts. The constructor turns the
 * emblem ID string into a ready-made list of emblem parts, so readers never deal with the raw ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

public class FreeBattleUserInfo
{
    public int UserID { get; private set; }

    public string UserName { get; private set; }

    public int Rating { get; private set; }

    public List<EmblemParts> EmblemPartsList { get; private set; }

    public int Period { get; private set; }

    public int WinNum { get; private set; }

    public int LoseNum { get; private set; }

    public bool IsRival { get; private set; }

    public FreeBattleUserInfo(
      int userID,
      string userName,
      int rating,
      string emblemID,
      int period,
      int winNum,
      int loseNum,
      bool isRival)
    {
        this.UserID = userID;
        this.UserName = userName;
        this.Rating = rating;
        // Each EmblemInfo from the ID becomes one EmblemParts, passing null as the mapper's second
        // argument, and the list is built once at construction.
        this.EmblemPartsList = EmblemInfo.GetEmblemInfoListFromEmblemID(emblemID).Select<EmblemInfo, EmblemParts>(info => EmblemPartsMapper.ToEmblemParts(info, null)).ToList<EmblemParts>();
        this.Period = period;
        this.WinNum = winNum;
        this.LoseNum = loseNum;
        this.IsRival = isRival;
    }
}
