using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Paged store. Pages are rebuilt from a hidden template page and a hidden template item on every
/// enable and after every purchase.
/// </summary>
public class StoreController : MonoBehaviour {
	[Header("STORE VIEW SETTINGS")]
	public StorePageViewBehaviour defaultStorePageView;
	public StoreItemViewBehaviour defaultStoreItemView;
	public Button button_backPage;
	public Button button_nextPage;

	public StoreType storeType = StoreType.FOOD;
	public CharacterSellerBehaviour charSeller;
	[Header("CONTAINER DATA SETTINGS")]
	public FoodIdentifier[] foodStoreItem;
	public TamagotchiItem.ItemType[] inventoryStoreItem;

	[Header("INTERNAL SETTINGS")]
	private int currPage = 0;
	private int pagesCount = 0;
	private StorePageViewBehaviour[] pages;
	[HideInInspector] public bool updateOnNextOpen = true;
	private bool buyAny = false;

	[Header("Google Analytics")]
	public string analyticsTag;


	[System.Serializable]
	public abstract class StoreItem{												// Equivalente aos itens colocados na loja
		public string m_name;														// Nome do item
		public string m_description;												// Descrição do item
		public Sprite m_thumbImage;													// Ícone do item
		public int coinCost;														// Custo para compra
		public string coinType = "bronze";											// Tipo de moeda que é usada para comprar o item
	}

	[System.Serializable]															// Equivalente de um item colocado na loja, vendido no inventario da tamagotchi
	public class InventoryItem : StoreItem{
		public TamagotchiItem.ItemType m_InventoryItemID;							// ID do item
	}

	public enum StoreType{															// Enum dos tipos de lojas disponíveis
		FOOD,																		// Lojas de comida
		INVENTORY																	// Loja de itens pro inventario
	}

	int GetStoreItensLength(){									// Método para ter o número de itens disponíveis na loja
		int length = 0;
		switch(storeType){
			case StoreType.FOOD:
				length = foodStoreItem.Length;
				break;
			case StoreType.INVENTORY:
				length = inventoryStoreItem.Length;
				break;
		}
		return length;
	}

	public void ForceActive(){													// Mantém o objeto sempre visível
		gameObject.SetActive(true);
	}

	/// <summary>
	/// buyAny is reset each time the store opens, so Close reports only the purchases made during
	/// this visit.
	/// </summary>
	void OnEnable(){															// Se o script estiver ativo,
		if(!string.IsNullOrEmpty(analyticsTag)){
			// Purchases made before the tutorial ends are logged under a separate "/tutorial"
			// path.
			if(TutorialMasterManager.IsEnded)
				AnalyticsController.static_LogEvent("/loja/" + analyticsTag, "popup");
			else
				AnalyticsController.static_LogEvent("/tutorial/loja/" + analyticsTag, "popup");
		}
		SoundController.Static_PlaySound(ClipID.SFX_CLICK);				// Toca um som
		buyAny = false;																											// Inicia a variavel para verificar se o jogador comprou algo
		UpdateSetup();																		// Atualiza a View
	}

	public void UpdateSetup(){													// Método que atualiza a View da Loja
		Transform storePageContainer = defaultStorePageView.gameObject.transform.parent;		// Resgata o Objeto que segura os itens da loja como "Veicular"
		// The template is moved out of the container first, so the loop below does not destroy it.
		defaultStorePageView.gameObject.transform.SetParent(storePageContainer.parent);			// Move para evitar de destruir o esqueleto da loja

		while(storePageContainer.childCount > 0){												// Loop que destrói os itens da loja com o esqueleto
			// DestroyImmediate is needed because a deferred Destroy would leave childCount
			// unchanged and the loop would never end.
			DestroyImmediate(storePageContainer.GetChild(0).gameObject);
		}
		defaultStorePageView.gameObject.transform.SetParent(storePageContainer);				// Devolve o esqueleto para sua localização original
		// The template is activated only long enough for Refresh, so its refPositions are current.
		defaultStorePageView.gameObject.SetActive(true);							// Dá um Refresh
		defaultStorePageView.Refresh();
		defaultStorePageView.gameObject.SetActive(false);

		int maxCount = defaultStorePageView.refPositions.Length;
		int length = GetStoreItensLength();
			
		// Rounds up to whole pages. For example, 7 items with 3 slots gives 3 pages, and the last
		// page holds 1 item. With 0 items, no pages are made.
		pagesCount = Mathf.CeilToInt((float)length/maxCount);
		pages = new StorePageViewBehaviour[pagesCount];
		// itemIndex keeps counting across pages, so each page continues where the previous one
		// stopped.
		int itemIndex = 0;

		for(int cont = 0; cont < pagesCount; cont++){
			GameObject obj = (GameObject)Instantiate(
				defaultStorePageView.gameObject,
				defaultStorePageView.gameObject.transform.position,
				Quaternion.identity
				);
			obj.name = "Page_" + (cont+1);
			obj.transform.SetParent(defaultStorePageView.gameObject.transform.parent);
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;

			StorePageViewBehaviour storePage = obj.GetComponent<StorePageViewBehaviour>();
			pages[cont] = storePage;
			storePage.gameObject.SetActive(false);

			for(int i = 0, m = storePage.refPositions.Length; i < m; itemIndex++, i++){
				if(itemIndex >= GetStoreItensLength())
					break;		// nao existe mais item pra mostrar

				obj = (GameObject)Instantiate(
					defaultStoreItemView.gameObject,
					storePage.refPositions[i].position, 
					Quaternion.identity 
					);
				obj.transform.SetParent(storePage.refPositions[i]);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = defaultStoreItemView.transform.localScale;
				obj.SetActive(true);

				StoreItemViewBehaviour storeItem = obj.GetComponent<StoreItemViewBehaviour>();
				switch(storeType){
					case StoreType.INVENTORY:
						// Unique items already owned are not openable. For non-unique items, or
						// when coins fall short, the shown quantity is coins divided by cost,
						// rounded down: 250 coins at cost 60 shows 4.
						ItemRef itemRef = Inventory.instance.GetItemRef(inventoryStoreItem[itemIndex]);
						TamagotchiItem search = TamagotchiController.instance.FindItem(inventoryStoreItem[itemIndex]);
						storeItem.Setup(
							this,												// Controller
							itemIndex,											// Index
							itemRef.mySprite,									// Thumb do item
							itemRef.m_storeThumb,								// Thumb do item na Loja
							itemRef.m_cost,										// Custo
							itemRef.m_nameDescription,							// Nome do item
							itemRef.m_description,								// Descrição do item
							!itemRef.isUnique || search == null,							// isOpenable
							(!itemRef.isUnique || TamagotchiController.instance.myTamagotchiAttributes.totalCoins < itemRef.m_cost)? Mathf.FloorToInt((TamagotchiController.instance.myTamagotchiAttributes.totalCoins / itemRef.m_cost)) : 1,																// Quantidade mostrada no UI
							false												// showUnique
							);
					break;
					case StoreType.FOOD:
						FridgeFood fridgeFood = KitchenFoodManager.instance.GetFridgeFood(foodStoreItem[itemIndex]);
						int numFood;
						if(fridgeFood != null){
							numFood = fridgeFood.quantity;
						}else{
							// With no fridge entry, nothing is stored, so the whole maxQuantity
							// can be bought.
							numFood = 0;
						}
						FoodDetails food = KitchenFoodManager.instance.GetFoodParametersFromAllFood(foodStoreItem[itemIndex]);

						storeItem.Setup(
							this,												// Controller
							itemIndex,											// Index
							KitchenFoodManager.instance.GetFoodSprite(foodStoreItem[itemIndex]),// Thumb do item
							food.m_storeThumb,									// Thumb do item na Loja
							food.m_cost,										// Custo
							food.m_nameDisplay,									// Nome
							food.m_description,									// Descrição
							true,
							food.maxQuantity - numFood,
							true
							);
					break;			
				}
			}
		}

		UpdatePages(0);
	}

	public void BackPage(){
		UpdatePages(currPage-1);
	}

	public void NextPage(){
		UpdatePages(currPage+1);
	}

	public void UpdatePages(int newPage){
		// With no pages there is nothing to show. Bounds are not checked, so the back and next
		// buttons are what keep newPage within range.
		if(pages.Length == 0)
			return;
		pages[currPage].gameObject.SetActive(false);
		pages[newPage].gameObject.SetActive(true);
		currPage = newPage;
		// The back button appears only after the first page, and the next button only before the
		// last.
		button_backPage.gameObject.SetActive(currPage>0);
		button_nextPage.gameObject.SetActive(currPage+1 < pagesCount);
	}

	public void Close(){
		// The seller reacts to whether anything was bought since the store was opened.
		if (buyAny) {																						// Se o usuário comprou algo
			if (charSeller != null) {																		// Toca uma animação no Vendedor
				charSeller.BuyAny();
			}
		} else {												// Caso contrario
			
			if (charSeller != null) {																		// Toca o som negativo do vendedor
				charSeller.BuyNothing();
			}

		}
	  	AnalyticsController.static_LogEvent("/loja/" + analyticsTag + "/voltar", "botao");	 // Envia ao Google ANALYTICS que o jogador apertou em "voltar" na lista de itens
		gameObject.SetActive(false);																		// Desativa o objeto que mostra a Loja

	}

	/// <summary>
	/// This is the same check as TryBuyItem, without side effects. Food returns MAX when the stored
	/// amount plus quantity exceeds maxQuantity. Inventory items never return MAX here.
	/// </summary>
	public ErrorCode CanBuyItem(int index, int quantity){													// Método que verifica se o jogador pode comprar algum item no momento
		switch(storeType){
			case StoreType.FOOD:
				FoodDetails food = KitchenFoodManager.instance.GetFoodParametersFromAllFood(foodStoreItem[index]);
			if(TamagotchiController.instance.myTamagotchiAttributes.totalCoins - food.m_cost * quantity >= 0){
				int maxf = food.maxQuantity;
				FridgeFood fridge_food = KitchenFoodManager.instance.GetFoodParametersFromMyFood(foodStoreItem[index]);
					// When nothing is stored, only the coins limit the purchase.
					if(fridge_food == null || fridge_food.quantity + quantity <= maxf)
						return ErrorCode.NONE;
					else
						return ErrorCode.MAX;
				}else{
					return ErrorCode.INSUF;
				}
			case StoreType.INVENTORY:
				ItemRef item = Inventory.instance.GetItemRef(inventoryStoreItem[index]);
				if(TamagotchiController.instance.myTamagotchiAttributes.totalCoins - item.m_cost * quantity >= 0){
					return ErrorCode.NONE;
				}else{
					return ErrorCode.INSUF;
				}
			default :
				return ErrorCode.NONE;
		}
	}

	public ErrorCode TryBuyItem(int index, int quantity){													// Método que compra itens
		switch(storeType){
			case StoreType.FOOD:

				FoodDetails food = KitchenFoodManager.instance.GetFoodParametersFromAllFood(foodStoreItem[index]);				// Guarda os detalhes da comida
				if(TamagotchiController.instance.myTamagotchiAttributes.totalCoins - food.m_cost * quantity >= 0){				// Se o jogador pode pagar a comida
					int maxf = food.maxQuantity;																				// Verifica a quantidade máxima possível na geladeira e do item em busca
					FridgeFood fridge_food = KitchenFoodManager.instance.GetFoodParametersFromMyFood(foodStoreItem[index]);
					if(fridge_food == null || fridge_food.quantity + quantity <= maxf){
						// Coins are deducted before the fridge list is updated.
						TamagotchiController.instance.myTamagotchiAttributes.totalCoins -= food.m_cost * quantity;				// Retira o dinheiro do jogador
						KitchenFoodManager.instance.UpdateMyFoodList(foodStoreItem[index], quantity);
						AnalyticsCall(food.m_nameDisplay, quantity);																// Faz o Callback ao Google ANALYTICS
						buyAny = true;																								// Marca que o jogador comprou algo
					}else return ErrorCode.MAX;																						// Marca que o resultado da compra é um jogador querendo mais que o limite
				}else{
					return ErrorCode.INSUF;																							// Marca que o resultado da compra é um jogador sem o dinheiro necessário
				}																												// Caso nao estoure os testes acima, a compra pode ser efetuada
			break;
			case StoreType.INVENTORY:

				ItemRef item = Inventory.instance.GetItemRef(inventoryStoreItem[index]);										// Guarda os detalhes do item da loja atual
				if(TamagotchiController.instance.myTamagotchiAttributes.totalCoins - item.m_cost * quantity >= 0){				// Se o jogador puder pagar
					TamagotchiItem.ItemType boughtType = inventoryStoreItem[index];												// Guarda o ID do item sendo comprado
					// MAX means TryAddItem refused the item. Coins are deducted only after the
					// item has been added.
					if(TamagotchiController.instance.TryAddItem(boughtType, quantity)){											// Se for efetuada a inclusao de acordo com a quantidade desejada
						// Buying PAD_BLUE completes the tutorial step and equips the item at once.
						if(boughtType == TamagotchiItem.ItemType.PAD_BLUE){														// Se o item for o item do tutorial
							TutorialMasterManager.TryCompleteCurrStep("buy_cushion");											// Completa o passo do tutorial
							TamagotchiController.instance.SwitchEquipItem(TamagotchiItem.ItemType.PAD_BLUE, true);				// Equipa o item na Tamagotchi
						}
						TamagotchiController.instance.myTamagotchiAttributes.totalCoins -= item.m_cost * quantity;				// Retira o Dinheiro do Jogador
						AnalyticsCall(item.m_nameDisplay, quantity);															// Faz o Callback ao Google ANALYTICS
						
						buyAny = true;																							// Marca que o jogador comprou algo
					}else return ErrorCode.MAX;																					// Marca que o resultado da compra é um jogador querendo mais que o limite
				}else{
					return ErrorCode.INSUF;																						// Marca que o resultado da compra é um jogador sem o dinheiro necessário
				}					
			break;
		}
		// Both store types reach this point only after a completed purchase.
		return ErrorCode.NONE;																	// Tudo certo, não tem erro algum, o item foi comprado
	}

	/// <summary>
	/// Logs two events per purchase. For quantity 2, these are "/loja/&lt;tag&gt;/&lt;cleaned
	/// name&gt;/2/comprar" with the category "compra", and "store/buy/&lt;lowercased cleaned
	/// name&gt;/2".
	/// </summary>
	public void AnalyticsCall(string itemName, int quantity){
		AnalyticsController.static_LogEvent(// Eh pra comerar um evento no Google ANALYTICS informando que foi efetuada uma compra. Os detalhes da compra sao quebrados
			"/loja/" + analyticsTag + "/" + itemName.ClearSpecialLetters() + "/" + quantity + "/comprar",
			"compra"
			);
		string analyticsQuery =
			"store/buy/" +
			itemName.ToLower().ClearSpecialLetters() +
			"/" +
			quantity;
		AnalyticsController.static_LogEvent(analyticsQuery);
	}
}
