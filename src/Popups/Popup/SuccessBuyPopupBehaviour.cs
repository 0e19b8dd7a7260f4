using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Second popup shown after a purchase.
/// </summary>
public class SuccessBuyPopupBehaviour : PopupBehaviour {
	[Header("VIEW SETTINGS")]
	[SerializeField] private Text textQuantity;										// Texto que diz quantos itens o jogador comprou
	[SerializeField] private Text textDescription;									// Texto que diz o nome do item comprado
	[SerializeField] private string descriptionStart;								// Texto que precede o nome do item comprado
	[SerializeField] private string belongToFridge;									// Texto que diz o nome do item no numeral comprado
	[SerializeField] private string belongToInventory;								// Texto que diz o nome do item plural comprado
	[SerializeField] private Text belongingDescription;								// Texto que descreve o sufixo do item comprado
	[SerializeField] private Image imageThumbItem;

    public void Open(Sprite spriteThumbitem, int quantity, string itemName, UnityAction confirmCallback, bool closeAlone = true, bool isFridge = false) {	// Método que mostra na tela a segunda popup sobre a compra
	   imageThumbItem.sprite = spriteThumbitem; 									// Mostra na tela o thumb do item comprado
	   imageThumbItem.SetNativeSize();

	   textQuantity.text = quantity.ToString();										// Mostra a quantidade de itens comprados
	   textDescription.text = itemName;												// Mostra o nome do item comprado
	  	
		// isFridge picks which serialized text is shown as the item's destination.
		if (isFridge) {
			belongingDescription.text = belongToFridge;
		} else {
			belongingDescription.text = belongToInventory;
		}
		


	   // Opened only after the view is filled, so the open tween shows the final contents.
	   Open(confirmCallback, closeAlone);											// Abre a segunda popup com as informações da compra
	}
}
