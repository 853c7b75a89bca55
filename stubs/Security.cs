// Stand-in for macOS's Security framework (host): the keychain keeps its generic passwords and identities in memory
// for the run. Only the members that the project's files call.
using System.Security.Cryptography.X509Certificates;
using Foundation;

namespace Security
{
	public enum SecStatusCode
	{
		Success = 0,
		Param = -50,
		DuplicateItem = -25299,
		ItemNotFound = -25300,
	}

	public enum SecKind
	{
		GenericPassword,
		Identity,
	}

	public class SecRecord : NSObject
	{
		public SecRecord(SecKind kind) => Kind = kind;

		public SecKind Kind { get; }

		public string Service { get; set; }

		public string Account { get; set; }

		public NSData ValueData { get; set; }
	}

	public class SecCertificate : NSObject
	{
		readonly X509Certificate2 certificate;

		public SecCertificate(X509Certificate2 certificate) => this.certificate = certificate;

		public X509Certificate2 ToX509Certificate2() => certificate;
	}

	public class SecKey : NSObject
	{
	}

	public class SecIdentity : NSObject
	{
		SecIdentity(X509Certificate2 certificate)
		{
			Certificate = new SecCertificate(certificate);
			PrivateKey = certificate.HasPrivateKey ? new SecKey() : null;
		}

		public SecCertificate Certificate { get; }

		public SecKey PrivateKey { get; }

		public static SecIdentity Import(X509Certificate2 certificate) => new SecIdentity(certificate);
	}

	public static class SecKeyChain
	{
		static readonly Dictionary<(string Service, string Account), byte[]> passwords = new();
		static readonly List<SecIdentity> identities = new();

		public static SecStatusCode AddGenericPassword(string serviceName, string accountName, byte[] password)
		{
			lock (passwords)
				return passwords.TryAdd((serviceName, accountName), (byte[])password.Clone()) ? SecStatusCode.Success : SecStatusCode.DuplicateItem;
		}

		public static SecStatusCode FindGenericPassword(string serviceName, string accountName, out byte[] password)
		{
			lock (passwords)
			{
				password = passwords.TryGetValue((serviceName, accountName), out var value) ? (byte[])value.Clone() : null;
				return password != null ? SecStatusCode.Success : SecStatusCode.ItemNotFound;
			}
		}

		public static SecStatusCode Update(SecRecord query, SecRecord newAttributes)
		{
			lock (passwords)
			{
				if (!passwords.Remove((query.Service, query.Account)))
					return SecStatusCode.ItemNotFound;
				passwords[(newAttributes.Service, newAttributes.Account)] = newAttributes.ValueData.ToArray();
				return SecStatusCode.Success;
			}
		}

		public static SecStatusCode Remove(SecRecord record)
		{
			lock (passwords)
				return passwords.Remove((record.Service, record.Account)) ? SecStatusCode.Success : SecStatusCode.ItemNotFound;
		}

		/// <summary>
		/// This stub always appends and answers Success, even for an identity that is already
		/// stored. The real keychain answers DuplicateItem in that case.
		/// </summary>
		public static SecStatusCode AddIdentity(SecIdentity identity)
		{
			lock (identities)
				identities.Add(identity);
			return SecStatusCode.Success;
		}

		/// <summary>The items of the query's kind, at most max of them (-1: all).</summary>
		public static NSObject[] QueryAsReference(SecRecord query, int max, out SecStatusCode result)
		{
			NSObject[] found;
			lock (identities)
				found = query.Kind == SecKind.Identity ? identities.Take(max < 0 ? int.MaxValue : max).ToArray<NSObject>() : Array.Empty<NSObject>();
			result = found.Length > 0 ? SecStatusCode.Success : SecStatusCode.ItemNotFound;
			return found;
		}
	}
}
