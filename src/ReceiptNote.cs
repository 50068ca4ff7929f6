/*
 * Keeps a serializable list of receipts, each an item id and a receipt id; AddReceipt appends
 * without checking for duplicates.
 */
using System;
using System.Collections.Generic;

// サーバーに届いていない課金レシート
[Serializable]
public class ReceiptNote
{
	public List<Receipt> receipts = new List<Receipt>();

	public void AddReceipt(string itemId, string receiptId)
	{
		receipts.Add(new Receipt() { itemId = itemId, receiptId = receiptId });
	}
}

[Serializable]
public class Receipt
{
	public string itemId;
	public string receiptId;
}
