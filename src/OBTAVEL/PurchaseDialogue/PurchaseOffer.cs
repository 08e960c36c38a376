/*
 * Scene offer for the purchase dialogue scene, returning an empty scene list; all other behaviour
 * comes from PurchaseBaseOffer.
 */
using OBTAVEL;
using OBTAVEL.SceneManagement;
using UnityEngine;
using OBTAVEL.Audio;
using System.Collections.Generic;

namespace OBTAVEL.PurchaseDialogue
{
    [InitializeSceneOffer]
    public class PurchaseOffer : PurchaseBaseOffer
    {
        private readonly HashSet<string> purchase_dialogue_after = 
            new HashSet<string>();

        public override HashSet<string> ScenesList()
        {
            return purchase_dialogue_after;
        }

        public override string OfferScene()
        {
            return Scenes.PurchaseMeNew.ToString();
        }
    }
}
