/*
 * Two-tier cache keyed by string: a fixed bank that never evicts, and an optional dynamic bank
 * capped at a given size that evicts the least recently used entry, tracked by a counter stamped
 * on each add and each successful get. get checks the fixed bank first, so a key held in both
 * banks returns the fixed value.
 */
using System.Collections.Generic;


public class RaCacheManager<T> where T : class {
	private class DynaBankValue {
		public ulong		count		{ get; set; }
		public T			instance	{ get; set; }

		public DynaBankValue(ulong i_Count, T io_Instance) {
			this.count		= i_Count;
			this.instance	= io_Instance;
		}
	}

	private Dictionary<string, T>				m_BankFix;

	private Dictionary<string, DynaBankValue>	m_BankDynamic;

	private ulong								m_ActionCounter;

	private uint								m_DynamicBankCount;

	private uint								m_DynamicBankMax;

	public RaCacheManager(uint i_DynamicBankMax) {
		this.m_ActionCounter		= 0;
		this.m_DynamicBankCount		= 0;
		this.m_DynamicBankMax		= i_DynamicBankMax;

		this.m_BankFix				= new Dictionary<string, T>();
		// A maximum of 0 leaves the dynamic bank null, so add returns false and get searches only
		// the fixed bank.
		if (0 < this.m_DynamicBankMax) {
			this.m_BankDynamic		= new Dictionary<string, DynaBankValue>();
		}
	}

	~RaCacheManager() {
	}

	private void _removeOne() {
		string	removeKey	= string.Empty;
		ulong	removeValue	= ulong.MaxValue;
		foreach(KeyValuePair<string, DynaBankValue> pair in this.m_BankDynamic) {
			// Picks the smallest stamp, and with >= a tie goes to the later-enumerated entry.
			// Example with maximum 2: add a (stamp 0), add b (1), get a (restamped 2), then add c
			// evicts b.
			if (removeValue >= pair.Value.count) {
				removeValue	= pair.Value.count;
				removeKey	= pair.Key;
			}
		}
		this.m_BankDynamic.Remove(removeKey);
	}

	public void addFix(string i_Key, T io_Value) {
		this.m_BankFix[i_Key] = io_Value;
	}

	/// <summary>
	/// Adding an existing key replaces its entry, with a fresh stamp, and evicts nothing.
	/// </summary>
	public bool add(string i_Key, T io_Value) {
		if (null == m_BankDynamic) {
			return false;
		}
		if (this.m_BankDynamic.Remove(i_Key)) {
			this.m_DynamicBankCount--;
		}
		if (this.m_DynamicBankCount >= this.m_DynamicBankMax) {
			_removeOne();
			this.m_DynamicBankCount--;
		}

		m_BankDynamic.Add(i_Key, new DynaBankValue(this.m_ActionCounter, io_Value));
		this.m_DynamicBankCount++;
		this.m_ActionCounter++;
		return true;
	}

	public T get(string i_Key) {
		T result;
		if (this.m_BankFix.TryGetValue(i_Key, out result)) {

		} else {
			result = null;
			DynaBankValue value;
			if (null != m_BankDynamic && this.m_BankDynamic.TryGetValue(i_Key, out value)) {
				result				= value.instance;
				value.count			= this.m_ActionCounter;
				this.m_ActionCounter++;
			}
		}
		return result;
	}

	public int getFixBankCount() {
		return this.m_BankFix.Count;
	}

	public int getDynamicBankCount() {
		return (null == this.m_BankDynamic) ? 0 : this.m_BankDynamic.Count;
	}
}
