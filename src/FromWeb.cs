/*
 * Three static converters with no shared state each walk the rows of an already parsed answer in
 * order and copy named keys into the fields of a new Model object. Every value goes through
 * ToString and then Convert, so an integral number is accepted whether the reader typed it as int,
 * long, double or string. Nothing is caught: the first bad row ends the call with an exception,
 * and the caller gets no partial result. Numbers and dates are parsed with the current culture's
 * formats.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Turns the untyped lists of a server answer (an IList of IDictionary rows, as JsonReader gives
/// them) into Model objects, each field read from the key of the same name.
/// </summary>
public class FromWeb
{
    /// <summary>
    /// Result status of a call, from the rt_type and rt_desc of its rows. When there are several
    /// rows the last one counts; with none the status keeps its defaults (rt_type 0).
    /// </summary>
    public static Model.Return_status GetReturnTypeIlist(IList aList)
    {
        // A fresh status is built on each call, so nothing carries over between answers.
        Model.Return_status returnStatus = new Model.Return_status();

        // A null list throws before the loop starts, and an empty one returns the status as newly
        // built. Each element is cast to IDictionary, so an element of another type throws
        // InvalidCastException.
        foreach (IDictionary data in aList)
        {
            // A value the reader gave as the number 3 becomes the text "3" and then the int 3; a
            // text such as "3.0" makes ToInt32 throw FormatException.
            returnStatus.rt_type = Convert.ToInt32(data["rt_type"].ToString());
            // rt_desc is kept as text. A missing key yields null from the IDictionary indexer, and
            // calling ToString on that null throws.
            returnStatus.rt_desc = data["rt_desc"].ToString();
        }

        return returnStatus;
    }

    /// <summary>
    /// Player cards, one per row, in the order of the rows.
    /// </summary>
    public static List<Model.player_card> GetPlCardInfoFromIlist(IList aList)
    {
        List<Model.player_card> cardList = new List<Model.player_card>();

        foreach (IDictionary data in aList)
        {
            // A new card is made for each row, so each list entry is its own object.
            Model.player_card card = new Model.player_card();
            // Integer fields round-trip through text: a stored 2.5 gives "2.5", which
            // Convert.ToInt32(string) rejects with FormatException instead of rounding, and the
            // whole list is lost.
            card.card_uid               = Convert.ToInt32(data["card_uid"].ToString());
            card.player_uid             = Convert.ToInt32(data["player_uid"].ToString());
            card.card_id                = Convert.ToInt32(data["card_id"].ToString());
            card.origin_id              = Convert.ToInt32(data["origin_id"].ToString());
            card.rare_type              = Convert.ToInt32(data["rare_type"].ToString());
            card.attribute              = Convert.ToInt32(data["attribute"].ToString());
            card.card_level             = Convert.ToInt32(data["card_level"].ToString());
            card.state_type             = Convert.ToInt32(data["state_type"].ToString());
            card.enhance_cnt            = Convert.ToInt32(data["enhance_cnt"].ToString());
            card.enhance_bpoint         = Convert.ToInt32(data["enhance_bpoint"].ToString());
            card.cur_exp                = Convert.ToInt32(data["cur_exp"].ToString());
            // The five stats are floats, so a fractional value such as 12.5 is kept; the decimal
            // mark must match the current culture.
            card.atk                    = Convert.ToSingle(data["atk"].ToString());
            card.def                    = Convert.ToSingle(data["def"].ToString());
            card.hp                     = Convert.ToSingle(data["hp"].ToString());
            card.speed                  = Convert.ToSingle(data["speed"].ToString());
            card.cri                    = Convert.ToSingle(data["cri"].ToString());
            // Dates are parsed by Convert.ToDateTime under the current culture; text it cannot
            // read throws FormatException.
            card.awake_point_date       = Convert.ToDateTime(data["awake_point_date"].ToString());
            card.awake_point            = Convert.ToInt32(data["awake_point"].ToString());
            card.skill1_id              = Convert.ToInt32(data["skill1_id"].ToString());
            card.skill1_level           = Convert.ToInt32(data["skill1_level"].ToString());
            card.skill2_id              = Convert.ToInt32(data["skill2_id"].ToString());
            card.skill2_level           = Convert.ToInt32(data["skill2_level"].ToString());
            card.support_card           = Convert.ToInt32(data["support_card"].ToString());
            card.passive_skill_id       = Convert.ToInt32(data["passive_skill_id"].ToString());
            card.equipment_weapon       = Convert.ToInt32(data["equipment_weapon"].ToString());
            card.equipment_defense      = Convert.ToInt32(data["equipment_defense"].ToString());
            card.equipment_accessory1   = Convert.ToInt32(data["equipment_accessory1"].ToString());
            card.equipment_accessory2   = Convert.ToInt32(data["equipment_accessory2"].ToString());
            card.getTime                = Convert.ToDateTime(data["getTime"].ToString());
            card.checkCard              = Convert.ToInt32(data["checkCard"].ToString());
            card.leader_skill           = Convert.ToInt32(data["leader_skill"].ToString());
            card.equipment_helmet       = Convert.ToInt32(data["equipment_helmet"].ToString());
            card.equipment_gloves       = Convert.ToInt32(data["equipment_gloves"].ToString());

            // Cards are appended in row order, so index i of the result is row i of aList.
            cardList.Add(card);
        }

        return cardList;
    }

    /// <summary>
    /// Reference cards, one per row, in the order of the rows.
    /// </summary>
    public static List<Model.ref_card> GetRefCardInfoFromIList(IList aList)
    {
        List<Model.ref_card> refCardList = new List<Model.ref_card>();

        foreach (IDictionary data in aList)
        {
            // This follows the same row-to-object pattern as the player cards.
            Model.ref_card refCard = new Model.ref_card();
            refCard.card_id             = Convert.ToInt32(data["card_id"].ToString());
            refCard.clan_id             = Convert.ToInt32(data["clan_id"].ToString());
            // name and comment are the only fields left as text.
            refCard.name                = data["name"].ToString();
            refCard.origin_id           = Convert.ToInt32(data["origin_id"].ToString());
            refCard.class_type          = Convert.ToInt32(data["class_type"].ToString());
            refCard.rare_type           = Convert.ToInt32(data["rare_type"].ToString());
            refCard.attribute           = Convert.ToInt32(data["attribute"].ToString());
            refCard.atk                 = Convert.ToSingle(data["atk"].ToString());
            refCard.def                 = Convert.ToSingle(data["def"].ToString());
            refCard.hp                  = Convert.ToSingle(data["hp"].ToString());
            refCard.speed               = Convert.ToSingle(data["speed"].ToString());
            refCard.cri                 = Convert.ToSingle(data["cri"].ToString());
            refCard.weapon_id           = Convert.ToInt32(data["weapon_id"].ToString());
            refCard.weapon_shot_cnt     = Convert.ToInt32(data["weapon_shot_cnt"].ToString());
            refCard.skill1_id           = Convert.ToInt32(data["skill1_id"].ToString());
            refCard.skill2_id           = Convert.ToInt32(data["skill2_id"].ToString());
            refCard.premium_gacha       = Convert.ToInt32(data["premium_gacha"].ToString());
            refCard.general_gacha       = Convert.ToInt32(data["general_gacha"].ToString());
            refCard.fixed_evolution_id  = Convert.ToInt32(data["fixed_evolution_id"].ToString());
            refCard.evolution_available = Convert.ToInt32(data["evolution_available"].ToString());
            refCard.quest1_id           = Convert.ToInt32(data["quest1_id"].ToString());
            refCard.quest2_id           = Convert.ToInt32(data["quest2_id"].ToString());
            refCard.quest3_id           = Convert.ToInt32(data["quest3_id"].ToString());
            refCard.comment             = data["comment"].ToString();
            refCard.leader_skill        = Convert.ToInt32(data["leader_skill"].ToString());

            refCardList.Add(refCard);
        }

        return refCardList;
    }
}
