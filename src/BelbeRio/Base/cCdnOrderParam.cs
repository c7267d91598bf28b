/*
 * Carries the details of one order as plain read-write properties: machine and order ids, gateway
 * name, IP address, order date, product, user name, email, bill descriptor and license key. There
 * is no logic, so nothing is checked or filled in. Each string stays null until a caller sets it.
 */
using System;

namespace BelbeRio.Base
{
	/// <summary>
	/// The demand is made of the code that uses this class, which must hold full trust under code
	/// access security; runtimes that do not enforce code access security ignore it.
	/// </summary>
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
	public class cCdnOrderParam
	{
		private string machineId;

		private string orderId;

		private string gatewayName;

		private string ipAdress;

		/// <summary>
		/// A value type, so it is never null; until set it holds DateTime.MinValue.
		/// </summary>
		private System.DateTime orderDate;

		private string productName;

		private string username;

		private string email;

		private string billDescriptor;

		private string licenseKey;

		public string MachineId
		{
			get
			{
				return this.machineId;
			}
			set
			{
				this.machineId = value;
			}
		}

		public string OrderId
		{
			get
			{
				return this.orderId;
			}
			set
			{
				this.orderId = value;
			}
		}

		public string GatewayName
		{
			get
			{
				return this.gatewayName;
			}
			set
			{
				this.gatewayName = value;
			}
		}

		public string IpAdress
		{
			get
			{
				return this.ipAdress;
			}
			set
			{
				this.ipAdress = value;
			}
		}

		public System.DateTime OrderDate
		{
			get
			{
				return this.orderDate;
			}
			set
			{
				this.orderDate = value;
			}
		}

		public string ProductName
		{
			get
			{
				return this.productName;
			}
			set
			{
				this.productName = value;
			}
		}

		public string Username
		{
			get
			{
				return this.username;
			}
			set
			{
				this.username = value;
			}
		}

		public string Email
		{
			get
			{
				return this.email;
			}
			set
			{
				this.email = value;
			}
		}

		public string BillDescriptor
		{
			get
			{
				return this.billDescriptor;
			}
			set
			{
				this.billDescriptor = value;
			}
		}

		public string LicenseKey
		{
			get
			{
				return this.licenseKey;
			}
			set
			{
				this.licenseKey = value;
			}
		}
	}
}
