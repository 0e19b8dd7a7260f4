using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// Store purchase popup. The buy button is shown or hidden twice: first by the quantity setter's
/// own coin check, then by CheckForCash. The controller's verdict wins unless it returns MAX, which
/// leaves the setter's state in place.
/// </summary>
public class BuyPopupStoreBehaviour : PopupBehaviour {

	[Header("VIEW SETTINGS")]
	[SerializeField] private Text textName;														// Texto que contém o nome do item
	[SerializeField] private Text textDescription;												// Texto que contém a descrição do item
	[SerializeField] private Text textCost;														// Texto que mostra o valor do item
	[SerializeField] private Text textQuantity;													// Texto que mostra a quantidade do item que o jogador quer comprar
	[SerializeField] private Text textHaveNoCash;												// Texto que mostra um aviso de saldo insuficiente
	[SerializeField] private Image imageThumbItem;												// Imagem que mostra o thumb do item
	[SerializeField] private GameObject coinCostBronze;
	[SerializeField] private GameObject coinCostSilver;
	[SerializeField] private GameObject coinCostGold;
	[SerializeField] private Button buttonPlus;
	[SerializeField] private Button buttonMinus;
	[SerializeField] private Button buttonBuy;


	private StoreItemViewBehaviour.ItemInfo itemInfo;											// Modelo de item
	private UnityAction failCallback;
	/// <summary>
	/// The setter never clamps the value. Plus and minus rely on the buttons' interactable state to
	/// stay within 1..m_max. The setter reads itemInfo, so itemInfo must be assigned before the
	/// first write.
	/// </summary>
	private int _quantity = 1;																	// Quantidade atual (pensa bem antes de definir esse valor aqui para mais de 1, né?)
	public int quantity { 																		// Propriedade que trada a quantidade selecionada
		get { return _quantity; }			
		set { 
			_quantity = value; 
			textQuantity.text = _quantity.ToString();											// Mostra a quantidade atual na View
			int totalCost = 1;
			// The displayed price is scaled to the coin tier whose icon FillView shows. For
			// example, 80 shows 80 (bronze), 2500 shows 25 (silver) and 30000 shows 3 (gold). The
			// scaled price is then multiplied by the quantity, so 25 × 3 shows 75.
			if(itemInfo.m_cost >= 100){															// Se o custo do item for maior ou igual a 100, vamos ajustar o preco
				totalCost = (itemInfo.m_cost >= 10000)? itemInfo.m_cost/10000 : itemInfo.m_cost/100; 
			}else{							
				totalCost = itemInfo.m_cost;													// caso contrario, o preco eh normal.
			}
			textCost.text = (totalCost*_quantity).ToString();									// Define na View o valor do item de acordo com a quantidade

			// An m_max of -1 means no cap on the quantity.
			buttonPlus.interactable = itemInfo.m_max == -1 || _quantity < itemInfo.m_max;		// Define se o botão de adicionar pode estar ativado ou nao
			buttonMinus.interactable = _quantity > 1;											// Define se o botão de diminuiar pode estar ativado ou nao

			// An m_max of 0 always hides the buy button, whatever the balance.
			if(itemInfo.m_max != 0 && TamagotchiController.instance.myTamagotchiAttributes.totalCoins >= totalCost * _quantity){				// Se o saldo pode comprar a quantidade do item selecionado
				textHaveNoCash.gameObject.SetActive(false);										// esconde o aviso de saldo insuficiente
				buttonBuy.gameObject.SetActive(true);														// mostra o botão de comprar
				textCost.color = Color.black;
			}else{
				textHaveNoCash.gameObject.SetActive(true);										// Caso contrario
				buttonBuy.gameObject.SetActive(false);															// Não mostra o botão pra impedir de comprar
				textCost.color = Color.red;
			}
		}
	}

	private void FillView(){
		textName.text = itemInfo.m_name;															// Nome
		textDescription.text = itemInfo.m_description;												// Descrição
		imageThumbItem.sprite = itemInfo.m_spriteItemPopup;											// Sprite do thumb
		imageThumbItem.SetNativeSize();

		coinCostBronze.SetActive(itemInfo.m_cost < 100);
		coinCostSilver.SetActive(itemInfo.m_cost >= 100 && itemInfo.m_cost < 10000);
		coinCostGold.SetActive(itemInfo.m_cost >= 10000);
		if(itemInfo.m_max == 0){
			textHaveNoCash.gameObject.SetActive(true);																	// Não mostra o botão pra impedir de comprar
			buttonBuy.gameObject.SetActive(false);
			textCost.color = Color.red;
		}

		// This runs after the tier icons are set and reruns the setter's checks, so an m_max of 0
		// hides the buy button here as well.
		quantity = 1;																				// Define a quantidade da compra para 1 (nunca 0, pois nem "vale a pena" fazer isso)
	}


	public void Open(StoreItemViewBehaviour.ItemInfo itemInfo, UnityAction buyCallback, UnityAction failCallback, bool closeAlone = true){	// Método que mostra a popup na tela
		// This must come before FillView, because the quantity setter it triggers reads itemInfo.
		this.itemInfo = itemInfo;																	// Guarda os dados
		FillView();																					// Mostra na View

		this.failCallback = failCallback;															// Completa a função da popup com as penas do método 
		// The base Open resets confirmed and starts the open tween. Because closeAlone defaults to
		// true, Confirm also closes the popup.
		Open(buyCallback, closeAlone);																// Abre a popup

		this.gameObject.SetActive(true);															// Mostra o objeto que segura a popup

		// This runs last so the store controller's check overrides the one made by the quantity
		// setter.
		CheckForCash();																				// Checa se o usuário realmente pode comprar o item
	}

	public void BuyClick(){										
		ErrorCode code = itemInfo.m_controller.TryBuyItem(itemInfo.m_storeIndex, quantity);			// Tenta efetuar a compra
		switch(code){																										// Se deu tudo certo...
			case ErrorCode.NONE:
				// Confirm sets confirmed before its Close, so failCallback is skipped on success.
				// quantity and itemInfo stay readable afterwards because the object is destroyed
				// only when the close tween ends.
				Confirm();																										// Fecha a popup
				PopupDatabase.SuccessBuy(
					itemInfo.m_spriteItemPopup,																					// Mostra uma segunda popup com os detalhes da compra efetuada
					quantity,
					itemInfo.m_name,
					()=>{
						TutorialMasterManager.TryCompleteCurrStep("success_buy");
					},
					itemInfo.isFood);
				// Rebuilds the store pages so the shown quantities reflect the purchase.
				itemInfo.m_controller.UpdateSetup();																			// Atualiza a listagem da listagem da Store

				break;
			case ErrorCode.MAX:																									// Se o jogador quer comprar algo que ele não pode
				// confirmed is still false here, so this Close runs failCallback.
				Close();																										// Fecha a popup, a situação foi tratada ao abrir essa popup

				break;
			case ErrorCode.INSUF:																								// Se o jogador   não   tem   dinheiro
				// Stopping by name first restarts the one-second alert instead of running two at
				// once. The string form is needed because StopCoroutine(string) only stops
				// coroutines started by name.
				StopCoroutine("AlertHaveNoCash");
				StartCoroutine("AlertHaveNoCash");																				// Faz o esquema pra mostrar a mensagem de que o jogador não tem grana suficiente

				break;
		}
	}

	private void CheckForCash(){																								// Método que Verifica se o jogador tem dinheiro pra comprar o item
		ErrorCode code = itemInfo.m_controller.CanBuyItem(itemInfo.m_storeIndex, quantity);											// Verifica 
		switch(code){
			case ErrorCode.NONE:
				textHaveNoCash.gameObject.SetActive(false);																		// Caso o jogador possa comprar, faz o mecanismo pra permitir que o jogador compre
				buttonBuy.gameObject.SetActive(true);
				textCost.color = Color.black;
				break;
			case ErrorCode.MAX:
				
				break;
			case ErrorCode.INSUF:
				textHaveNoCash.gameObject.SetActive(true);																		// Caso o jogador  não  possa comprar, faz o mecanismo pra  impedir que o jogador compre
				buttonBuy.gameObject.SetActive(false);
				textCost.color = Color.red;
				break;
		}		
	}

	private IEnumerator AlertHaveNoCash(){																						// Esse método faz com que o Jogador veja a mensagem de que não tem dinheiro para comprar o item selecionado 
		textHaveNoCash.gameObject.SetActive(true);																				// por breves 1 segundo

		buttonBuy.gameObject.SetActive(false);
		textCost.color = Color.red;
		yield return new WaitForSeconds(1);

		// After the wait, the buy button is shown again whatever the balance.
		textHaveNoCash.gameObject.SetActive(false);
		buttonBuy.gameObject.SetActive(true);
		textCost.color = Color.black;
	}

	public override void Close(){
		// Any close without Confirm reports failure, including a close from CloseAll and the MAX
		// result.
		if(!confirmed)
			failCallback();						
		base.Close();
	}

	public void PlusClick(){																									// Comportamento do botão de adicionar a quantidade
		// There is no clamp here. The plus button's interactable state is what keeps quantity
		// within m_max.
		quantity++;
		CheckForCash();
	}

	public void MinusClick(){																									// Comportamento do botão de subtrair a quantidade
		quantity--;
		CheckForCash();
	}
}
