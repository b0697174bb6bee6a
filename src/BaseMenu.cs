using UnityEngine;

/// <summary>
/// A list menu driven by the keyboard: rows of a longer list, a highlighted row and the rows
/// scrolled past; Up and Down move, Return joins, Tab sorts, F5 refreshes, Escape closes.
/// </summary>
public abstract class BaseMenu : MonoBehaviour
{
	/// <summary>
	/// The first row's index in the list, the highlighted row, the number of rows shown and the
	/// number of list entries past them.
	/// </summary>
	protected int ʻʳˀʼʿʽʹʲʼʾʷ;

	protected int ʳʿʻʻʵʷʸʾʷʳʳ;

	protected int ˀʸʳʷʳʺʻʴʴʿʵ;

	protected int ʶʹʶʴʿʴˁʿʼʸʶ;

	/// <summary>
	/// True while the menu takes input.
	/// </summary>
	protected bool ʿˁʲˁʴʸʿˁˁʹʸ;

	/// <summary>
	/// The highlighted entry's index in the whole list.
	/// </summary>
	protected int ʿʶʵʿʽʿʴʳʸʾʼ => ʻʳˀʼʿʽʹʲʼʾʷ + ʳʿʻʻʵʷʸʾʷʳʳ;

	protected virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void Update()
	{
		if (!ʿˁʲˁʴʸʿˁˁʹʸ)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			Move(1);
		}
		else if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			Move(-1);
		}
		else if (Input.GetKeyDown(KeyCode.Return))
		{
			JoinSelectedServer();
		}
		else if (Input.GetKeyDown(KeyCode.Tab))
		{
			OnSortPressed();
		}
		else if (Input.GetKeyDown(KeyCode.F5))
		{
			EnsureListLoaded();
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			CloseMenu();
		}
	}

	/// <summary>
	/// Moves the highlight within the rows shown, scrolling the list at their ends.
	/// </summary>
	private void Move(int step)
	{
		int row = ʳʿʻʻʵʷʸʾʷʳʳ + step;
		if (row >= 0 && row < ˀʸʳʷʳʺʻʴʴʿʵ)
		{
			ʳʿʻʻʵʷʸʾʷʳʳ = row;
		}
		else
		{
			ʻʳˀʼʿʽʹʲʼʾʷ = Mathf.Clamp(ʻʳˀʼʿʽʹʲʼʾʷ + step, 0, ʶʹʶʴʿʴˁʿʼʸʶ);
		}
		RefreshItems();
	}

	protected virtual void RefreshItems()
	{
	}

	public virtual void EnsureListLoaded()
	{
	}

	public virtual void OnSortPressed()
	{
	}

	public virtual void ReapplySort()
	{
	}

	public virtual void JoinSelectedServer()
	{
	}

	public virtual void JoinServerDetails()
	{
	}

	public virtual void CloseMenu()
	{
	}
}
