using System;
using System.Runtime.InteropServices;
using Pelreza.SpeedTrace.Migration;
using App.Licensing;
using System.IO;

namespace Reprise
{

	public class Rlm
	{
		/// <summary>
		/// Also doubles as the gate for the verifiers' random delay: zero means the rlm file was
		/// empty.
		/// </summary>
		private static System.Int64 rlmFileLength;
		private static bool useAdvancedInstallerTrial;

		/// <summary>
		/// Public mutable field. It is invoked just before the process is killed on a failed check,
		/// with the mismatch count as sender.
		/// </summary>
		public static System.EventHandler ViolationHandler;

		// LICENSE FILE -- Whole license file
			   public static System.Int32 KeyBufferSize = 1024;                   /*   Max line length in licenses file */
			   /// <summary>
			   /// 4*10 = 40, sized for the 10 addresses the existing comment mentions.
			   /// </summary>
			   public static System.Int32 MaxHostIdLength = 4*10;                   /*   10 Ip addresses in a field	     */
			   public static System.Int32 RetryCount = 10;                     /*   Max number of ISV specific opts */
			   public static System.Int32 PollAttempts = 10;                     /*   Max number of user-written opts */
			   public static System.Int32 ChunkSize = 512;
			   public static System.Int32 SmallBufferSize = 256;                    /*   File lock data size		     */


		// PRODUCTS FILE -- Products section
			   public static System.Int32 HashLength = 64;
			   public static System.Int32 KeyLength = 32;
			   /// <summary>
			   /// Copied from HashLength when the type initializes. Changing HashLength later does
			   /// not update this or ExtendedLength.
			   /// </summary>
			   public static System.Int32 TrialHashLength = HashLength;
			   public static System.Int32 PaddingLength = 10;
			   /// <summary>
			   /// 64 + 10 + 2 = 76. It follows HashLength through TrialHashLength, but only at type
			   /// initialization.
			   /// </summary>
			   public static System.Int32 ExtendedLength = TrialHashLength + PaddingLength + 2;


		// RLM return codes (positive only)
		public static System.Int32 ModeNone = 0;	// Operation successful
		public static System.Int32 ModeOne = 1; 	// Operation would block
		public static System.Int32 ModeTwo = 2;	// Code error
		public static System.Int32 ModeThree = 3;	// No licenses available
		public static System.Int32 ModeFour = 4;	// Not enough memory
		public static System.Int32 ModeFive = 5;	// No such product
		public static System.Int32 ModeSix = 6;	// Server is down
		public static System.Int32 ModeSeven = 7;	// Conn to server fail
		public static System.Int32 ModeEight = 8;	// Product expired
		public static System.Int32 ModeNine = 9;	// License server not up
		public static System.Int32 ModeTen = 10;	// Timed out
		public static System.Int32 ModeEleven = 11;	// Retry operation
		public static System.Int32 ModeTwelve = 12;	// Roam feature mismatch
		public static System.Int32 ModeThirteen = 13;	// Roam license not updated
		/// <summary>
		/// The only value in this group not in the 0 to 13 run.
		/// </summary>
		public static System.Int32 MaxTimeoutMs = 1000;	// ISV custom errors


		// Library stat

		public static System.Int32 LicenseBlockSize = 1 << 5;
		   /// <summary>
		   /// Share mode values are distinct bits, 1, 2 and 4, so they can be combined with bitwise
		   /// OR.
		   /// </summary>
		   public static System.Int32 ShareModeRead = 1;                      /*   Connected to license server */
		   public static System.Int32 ShareModeWrite = (1 << 1);               /*   I/O stream shared	     */
		   public static System.Int32 ShareModeDelete = (1 << 2);               /*   Disconnected from license server */

		
		   /// <summary>
		   /// Distinct bits 1, 2 and 4, testable with a bitwise AND.
		   /// </summary>
		   public static System.Int32 FlagOne = 1;                      /*   Server is connected	     */
		   public static System.Int32 FlagTwo = (1 << 1);               /*   Force server down	     */
		   public static System.Int32 FlagFour = (1 << 2);               /*   Server is disconnected  */


		// Websocket error codes

		   public static System.Int32 ErrorCode101 = -101;                   /* Invalid url */
		   public static System.Int32 ErrorCode102 = -102;                   /* Invalid vendorId */
		   public static System.Int32 ErrorCode103 = -103;                   /* Invalid authKey */
		   public static System.Int32 ErrorCode104 = -104;                   /* Invalid hostIds */
		   public static System.Int32 ErrorCode105 = -105;                   /* Invalid hostName */
		   public static System.Int32 ErrorCode106 = -106;                   /* Invalid msg count */
		   public static System.Int32 ErrorCode107 = -107;                   /* Invalid extra */
		   public static System.Int32 ErrorCode108 = -108;                   /* Invalid license */
		   public static System.Int32 ErrorCode109 = -109;                   /* No connection to vendorId reachable */
		   public static System.Int32 ErrorCode110 = -110;                   /* Error while signing the license */
		   public static System.Int32 ErrorCode111 = -111;                   /* Error while encrypting the license */
		   public static System.Int32 ErrorCode112 = -112;                   /* Error while decrypting the license */
		   public static System.Int32 ErrorCode113 = -113;                   /* Error while unsigning the license */
		   public static System.Int32 ErrorCode114 = -114;                   /* License is corrupted */
		   public static System.Int32 ErrorCode115 = -115;                   /* Error while parsing the license */
		   public static System.Int32 ErrorCode116 = -116;                   /* Error while signing extra */
		   public static System.Int32 ErrorCode117 = -117;                   /* Error while encrypting extra */
		   public static System.Int32 ErrorCode118 = -118;                   /* Error while decrypting extra */
		   public static System.Int32 ErrorCode119 = -119;                   /* Error while unsigning extra */
		   public static System.Int32 ErrorCode120 = -120;                   /* Extra is corrupted */
		   public static System.Int32 ErrorCode121 = -121;                   /* Error while parsing extra */
		   public static System.Int32 ErrorCode122 = -122;                   /* The extra contains checksum error */
		   public static System.Int32 ErrorCode123 = -123;                   /* NON JSON extra format */
		   public static System.Int32 ErrorCode124 = -124;                   /* Parse error of the extra. The extra is in JSON format but contains garbage */
		   public static System.Int32 ErrorCode125 = -125;                   /* Extra length exceeded. The extra when compressed is > 1024 */
		   public static System.Int32 ErrorCode126 = -126;                   /* The license is either not bound or invalid */
		   public static System.Int32 ErrorCode127 = -127;                   /* Attached license(s) is either not bound or invalid */
		   public static System.Int32 ErrorCode128 = -128;                   /* Seat is not registered or invalid */
		   public static System.Int32 ErrorCode129 = -129;                   /* Rehost request failed since a similar request was already submitted */
		   public static System.Int32 ErrorCode130 = -130;                   /* No login ticket was found in cache */
		   public static System.Int32 ErrorCode131 = -131;                   /* Error while computing extra checksum */
		   public static System.Int32 ErrorCode132 = -132;                   /* Unable to serialize the JSON */
		   public static System.Int32 ErrorCode133 = -133;                   /* The extra length ( 1024 ) extra length ) */
		   public static System.Int32 ErrorCode134 = -134;                   /* Invalid hint id */
		   public static System.Int32 ErrorCode135 = -135;                   /* Invalid tcp socket */
		   public static System.Int32 ErrorCode136 = -136;                   /* Lease not available */
		   public static System.Int32 ErrorCode137 = -137;                   /* License is expired */
		   public static System.Int32 ErrorCode138 = -138;                   /* License is revoked */
		   public static System.Int32 ErrorCode139 = -139;                   /* Failed to decompress the extra */


		// CALLBACK STATUS

		public static System.Int32 ErrorCode1 = -1;                     /* Renew failed, cannot find port */
		   public static System.Int32 ErrorCode2 = -2;                     /* License expired and renew failed */
		   public static System.Int32 ErrorCode3 = -3;                     /* License file sync failed */
		   public static System.Int32 ErrorCode4 = -4;                     /* Heartbeat failed */
		   public static System.Int32 ErrorCode5 = -5;                     /* License was checked in */

		   public static System.Int32 ErrorCode6 = -6;                     /* The connection to the imadmin was lost and can't be reestablished */
		   public static System.Int32 ErrorCode7 = -7;                     /* The connection to the license server was lost and can't be reestablished */
		   public static System.Int32 ErrorCode8 = -8;                     /* The license was rehosted and the renewal failed on the new hostid */

		   public static System.Int32 ErrorCode9 = -9;                     /* The product was removed from the license server */
		   public static System.Int32 ErrorCode10 = -10;                    /* No more floating licenses available */

		   public static System.Int32 ErrorCode11 = -11;                    /* Product expired */
		   public static System.Int32 ErrorCode12 = -12;                    /* Timed out */
		   public static System.Int32 ErrorCode13 = -13;                    /* Product roam not set */
		   public static System.Int32 ErrorCode14 = -14;                    /* Product roam maximum was exceeded */
		   public static System.Int32 ErrorCode15 = -15;                    /* Product server not up. Fallback checkout success. */
		   public static System.Int32 ErrorCode16 = -16;                    /* Cannot find the product in the license file */
		   public static System.Int32 ErrorCode17 = -17;                    /* Feature mismatch */
		   public static System.Int32 ErrorCode18 = -18;                    /* Roam feature of the license and? checked out product do not match */
		   public static System.Int32 ErrorCode19 = -19;                    /* Roam update of the license failed */

		   public static System.Int32 ErrorCode20 = -20;                    /* Failed to sync the library tmp file */
		   public static System.Int32 ErrorCode21 = -21;                    /* CheckoutCallbackFunc if defined. If you set this from NodeLocked thread, it would cause deadlock. */
		   public static System.Int32 ErrorCode22 = -22;                    /* StateChangeCallbackFunc */
		   public static System.Int32 ErrorCode23 = -23;                    /* license is revoked */
		   public static System.Int32 ErrorCode24 = -24;                    /* license is deactivated */
		   public static System.Int32 ErrorCode25 = -25;                    /* license is uncounted */
		   public static System.Int32 ErrorCode26 = -26;                     /* free count is too big */
		   public static System.Int32 ErrorCode27 = -27;                    /* No more floating licenses available, licenses in use */
		   public static System.Int32 ErrorCode28 = -28;                    /* Product roam not set, licenses in use */
		   public static System.Int32 ErrorCode29 = -29;                    /* Product roam maximum was exceeded, licenses in use */
		   public static System.Int32 ErrorCode30 = -30;                    /* Product server not up. Fallback checkout success, licenses in use */
		   public static System.Int32 ErrorCode31 = -31;                    /* Product roam not set NamedUser product */
		   public static System.Int32 ErrorCode32 = -32;                    /* Product roam maximum was exceeded NamedUser product */
		   public static System.Int32 ErrorCode33 = -33;                    /* Product server not up. Fallback checkout success NamedUser product */
		   public static System.Int32 ErrorCode34 = -34;                    /* Cannot find the product in the license file NamedUser product */
		   public static System.Int32 ErrorCode35 = -35;                    /* Feature mismatch NamedUser product */
		   public static System.Int32 ErrorCode36 = -36;                    /* IDLE product */
		   public static System.Int32 ErrorCode37 = -37;                    /* IDLE product reclaimed */
		   public static System.Int32 ErrorCode38 = -38;                    /* Heartbeat off */
		   public static System.Int32 ErrorCode39 = -39;                    /* Heartbeat off reclaimed */
		   public static System.Int32 ErrorCode40 = -40;                    /* Encompassed product expired */
		   public static System.Int32 ErrorCode41 = -41;                    /* Encompassed product timed out */
		   public static System.Int32 ErrorCode42 = -42;                    /* Encompassed product roam not set */
		   public static System.Int32 ErrorCode43 = -43;                    /* Encompassed product roam maximum was exceeded */
		   public static System.Int32 ErrorCode44 = -44;                    /* Rehost checkout failure */
		   public static System.Int32 ErrorCode45 = -45;                    /* License decommision request has been submitted */
		   public static System.Int32 ErrorCode46 = -46;                    /* Wip */
		   public static System.Int32 ErrorCode47 = -47;                    /* Linger */
		   public static System.Int32 ErrorCode48 = -48;                    /* EncompassedLinger */
		   public static System.Int32 ErrorCode49 = -49;                    /* EncompassedWip */

		   // CHECKSUM STATUS

		   // These are considered warnings.

		   public static System.Int32 ErrorCode1001 = -1001;                  // Checksum value missing
		   public static System.Int32 ErrorCode1002 = -1002;                  // Empty string when computing the checksum
		   public static System.Int32 ErrorCode1003 = -1003;                  // The v3 license already has hard fail

		   // The following are considered errors.

		   public static System.Int32 ErrorCode1004 = -1004;                  // Checksums do not match
		   public static System.Int32 ErrorCode1005 = -1005;                  // Length missing
		   public static System.Int32 ErrorCode1006 = -1006;                  // Length check failed
		   public static System.Int32 ErrorCode1007 = -1007;                  // License checksum missing or empty
		   public static System.Int32 ErrorCode1008 = -1008;                  // License checksum does not match
		   public static System.Int32 ErrorCode1009 = -1009;                  // License checksum does not match in Product section
		   public static System.Int32 ErrorCode1010 = -1010;                  // License checksum does not match in Attached licenses
		   public static System.Int32 ErrorCode1011 = -1011;                  // Attached license checksum is either missing or is empty
		   public static System.Int32 ErrorCode1012 = -1012;                  // Val2 check failed
		   public static System.Int32 ErrorCode1013 = -1013;                  // License is rehosted and cannot run on this machine


		/// <summary>
		/// Every binding uses Cdecl, which has to match the native exports; a mismatch corrupts the
		/// stack on x86. String arguments are marshalled as ANSI by default.
		/// </summary>
		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern System.IntPtr rlm_init(System.String lfPath, System.String progPath, System.String licString);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern System.Int32 rlm_stat(System.IntPtr handle);

		/// <summary>
		/// Returns a native license pointer that the rlm_license_* calls and rlm_checkin take;
		/// rlm_init returns the handle the other calls take.
		/// </summary>
		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern System.IntPtr rlm_checkout(System.IntPtr handle, System.String product, System.String version, System.Int32 count);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern System.Int32 rlm_license_stat(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern void rlm_checkin(System.IntPtr license);
	
		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern void rlm_close(System.IntPtr handle);

		/// <summary>
		/// sarray is a caller-supplied buffer that the native side writes into. It must be large
		/// enough for the message.
		/// </summary>
		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_errstring(System.IntPtr handle, System.IntPtr license, byte[] sarray);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static void rlm_forget_isv_down(System.IntPtr handle);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_get_attr_health(System.IntPtr handle);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_get_attr_lfpath(System.IntPtr handle);

		/// <summary>
		/// hostid is a caller-supplied buffer filled by the native side. MaxHostIdLength is 4*10 =
		/// 40.
		/// </summary>
		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_hostid(System.IntPtr handle, System.Int32 type, byte[] hostid);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_log(System.IntPtr handle, System.String message);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_dlog(System.IntPtr handle, System.String message);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_detached_demo(System.IntPtr handle, System.Int32 days, System.String license);
	
		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static void rlm_skip_isv_down(System.IntPtr handle);

		//rlm_set_environ
		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static void rlm_set_environ(System.IntPtr handle, System.String user,
			System.String host, System.String isvString);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_contract(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_customer(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_exp(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_exp_days(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_goodonce(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_hold(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_hostid(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_issued(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_issuer(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_max_roam(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_max_share(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_min_checkout(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_min_timeout(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_named_user_count(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_named_user_min_hours(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_options(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_platforms(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_product(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_roaming(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_server(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_share(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_soft_limit(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_start(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_type(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_license_tz(System.IntPtr license);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_license_ver(System.IntPtr license);


/* PRODUCTS INQUIRY                                                    */

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_products(System.IntPtr handle, System.String product, System.String version);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static void rlm_products_free(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static void rlm_product_first(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_next(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_product_name(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_product_exp(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_product_ver(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_count(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_current_inuse(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_current_resuse(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_hbased(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_hold(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_max_roam(System.IntPtr products);
	
		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_min_remove(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_min_checkout(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_min_timeout(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_nres(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_num_roam_allowed(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.IntPtr rlm_product_options(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_roaming(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_share(System.IntPtr products);
		
		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_soft_limit(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_thisroam(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_timeout(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_tz(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_tokens(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_type(System.IntPtr products);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_product_ubased(System.IntPtr products);

		// ATTRIBUTES

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static void rlm_set_active(System.IntPtr handle);

		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static void rlm_set_attr_keep_conn(System.IntPtr handle, System.Int32 keep);

		/// <summary>
		/// Signature shared by all verifiers: the bytes read from disk, or null when the file was
		/// absent.
		/// </summary>
		public delegate void VerifyHandler(byte[] buffer);

		/// <summary>
		/// lic is a caller-supplied buffer the native side writes the activated license into.
		/// </summary>
		[DllImport("rlm.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static System.Int32 rlm_act_request(System.IntPtr handle, System.String url, System.String isv, System.String key,
			System.String hostids, System.String hostname, System.Int32 count, System.String extra, byte[] lic);

		/// <summary>
		/// Touching any static member of Rlm runs this constructor first, so the integrity checks
		/// start in the background before the first call into rlm.dll returns. The constructor does
		/// not wait for them, and the delegate is never ended.
		/// </summary>
		static Rlm()
		{
			// BeginInvoke on a delegate is available on .NET Framework; the checks run on a
			// thread-pool thread and their outcome only surfaces through OnVerificationResult.
			System.IAsyncResult result = new System.EventHandler(StartIntegrityChecks).BeginInvoke(null, null, null, null);
		}

		/// <summary>
		/// Reads each library file into memory and hands it to its own verifier on a separate pool
		/// thread. A missing optional file is passed as null, which its verifier counts as a
		/// mismatch.
		/// </summary>
		public static void StartIntegrityChecks(object b, System.EventArgs c)
		{
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(GetRlmPath());
			// rlmFileLength is assigned here, before any verifier is queued. The verifiers read it
			// to decide whether to delay, so it has to be set first.
			byte[] rlmBytes = new byte[rlmFileLength = fileInfo.Length];
			// Reads the whole file in one call into a buffer sized from FileInfo.Length.
			int num1 = new System.IO.BinaryReader(new System.IO.StreamReader(GetRlmPath()).BaseStream).Read(rlmBytes, 0, rlmBytes.Length);
			// Queued at once, so it may run alongside the reads of the remaining files below.
			System.IAsyncResult result = new Rlm.VerifyHandler(VerifyRlmBinary).BeginInvoke(rlmBytes, null, null);
			byte[] ly = null;
			// The host id library is optional on disk; when absent, ly stays null.
			if (System.IO.File.Exists(GetRlmHostIdPath()))
			{
				ly = new byte[new System.IO.FileInfo(GetRlmHostIdPath()).Length];
				new System.IO.BinaryReader(new System.IO.StreamReader(GetRlmHostIdPath()).BaseStream).Read(ly, 0, ly.Length);
			}
			System.IAsyncResult thr = new Rlm.VerifyHandler(VerifyRlmHostIdBinary).BeginInvoke(ly, null, null);

			// we are only performing this extra check in UseAdvancedInstallerTrial has been set to true
			if (UseAdvancedInstallerTrial)
			{
				byte[] trial = null;
				if (System.IO.File.Exists(GetTrialPath()))
				{
					trial = new byte[new System.IO.FileInfo(GetTrialPath()).Length];
					int num4 = new System.IO.BinaryReader(new System.IO.StreamReader(GetTrialPath()).BaseStream).Read(trial, 0, trial.Length);
				}
				System.IAsyncResult trialResult = new Rlm.VerifyHandler(VerifyTrialBinary).BeginInvoke(trial, null, null);
				byte[] trs = null;
				if (System.IO.File.Exists(GetTrial64Path()))
				{
					trs = new byte[new System.IO.FileInfo(GetTrial64Path()).Length];
					int num3 = new System.IO.BinaryReader(new System.IO.StreamReader(GetTrial64Path()).BaseStream).Read(trs, 0, trs.Length);
				}
				System.IAsyncResult trial64Result = new Rlm.VerifyHandler(VerifyTrial64Binary).BeginInvoke(trs, null, null);
			}

			// The protection library pair is always checked, whatever the trial flag says.
			byte[] ptl = null;
			if (System.IO.File.Exists(GetProtectionLibraryPath()))
			{
				ptl = new byte[new System.IO.FileInfo(GetProtectionLibraryPath()).Length];
				new System.IO.BinaryReader(new System.IO.StreamReader(GetProtectionLibraryPath()).BaseStream).Read(ptl, 0, ptl.Length);
			}
			System.IAsyncResult libraryResult = new Rlm.VerifyHandler(VerifyProtectionLibrary).BeginInvoke(ptl, null, null);
			byte[] ptl64 = null;
			if (System.IO.File.Exists(GetProtectionLibrary64Path()))
			{
				ptl64 = new byte[new System.IO.FileInfo(GetProtectionLibrary64Path()).Length];
				int num5 = new System.IO.BinaryReader(new System.IO.StreamReader(GetProtectionLibrary64Path()).BaseStream).Read(ptl64, 0, ptl64.Length);
			}
			System.IAsyncResult library64Result = new Rlm.VerifyHandler(VerifyProtectionLibrary64).BeginInvoke(ptl64, null, null);
		}

		/// <summary>
		/// A result of 2 means the file matches; any other value ends the process.
		/// </summary>
		public static void VerifyRlmBinary(byte[] b)
		{
			{
				// Adds a random delay of 0 to 49 sleeps of 10 ms, up to about 490 ms, before
				// comparing. The delay is skipped when the rlm file was empty.
				Random rand = new Random(Environment.TickCount);
				// Random.Next(50) returns 0 to 49 inclusive.
				int medium = rand.Next(50);

				for (int k0 = 0; k0 < medium; k0++) {
					if (rlmFileLength == 0)
						break;
					System.Threading.Thread.Sleep(10);
				}
			}

			// Starts at 2, the value OnVerificationResult accepts. Each differing byte adds one,
			// so 3 differing bytes give 5.
			int c1 = 2;

				try
				{
					byte[] array = LicenseResources.RlmLicense;
					// Walks the length of the embedded copy, not the file. A file shorter than the
					// embedded copy, or a null buffer, throws here and lands in the catch.
					for (int i = 0; i < array.Length; i++)
					{
							if (array[i] - b[i] != 0)
								c1++;
					}
				}
				catch
				{
						// Any exception during the comparison counts as one more mismatch, so a
						// missing or unreadable file never yields 2.
						c1++;
				}

			// The result is posted to a new pool thread, with the count passed as the sender.
			System.IAsyncResult result2 = new EventHandler(OnVerificationResult).BeginInvoke(c1, null, null, null);
		}

		/// <summary>
		/// Same comparison as VerifyRlmBinary, against the embedded host id library. A null buffer,
		/// for an absent file, fails through the catch.
		/// </summary>
		private static void VerifyRlmHostIdBinary(byte[] b)
		{
			{
				Random rand = new Random(Environment.TickCount);
				int medium = rand.Next(50);

				for (int k0 = 0; k0 < medium; k0++) {
					if (rlmFileLength == 0)
						break;
					System.Threading.Thread.Sleep(10);
				}
			}

			int c1 = 2;

				try
				{
					byte[] array = LicenseResources.rlmhostid;
					for (int i = 0; i < array.Length; i++)
					{
							if (array[i] - b[i] != 0)
								c1++;
					}
				}
				catch
				{
						c1++;
				}

			System.IAsyncResult result2 = new EventHandler(OnVerificationResult).BeginInvoke(c1, null, null, null);
		}

		/// <summary>
		/// Same comparison, against the embedded trial library. It is only queued when
		/// UseAdvancedInstallerTrial was true.
		/// </summary>
		private static void VerifyTrialBinary(byte[] b)
		{
			{
				Random rand = new Random(Environment.TickCount);
				int medium = rand.Next(50);

				for (int k0 = 0; k0 < medium; k0++) {
					if (rlmFileLength == 0)
						break;
					System.Threading.Thread.Sleep(10);
				}
			}

			int c1 = 2;

				try
				{
					byte[] array = LicenseResources.Trial;
					for (int i = 0; i < array.Length; i++)
					{
							if (array[i] - b[i] != 0)
								c1++;
					}
				}
				catch
				{
						c1++;
				}

			System.IAsyncResult result3 = new EventHandler(OnVerificationResult).BeginInvoke(c1, null, null, null);
		}

		/// <summary>
		/// Same comparison, against the embedded 64-bit trial library.
		/// </summary>
		private static void VerifyTrial64Binary(byte[] b)
		{
			{
				Random rand = new Random(Environment.TickCount);
				int medium = rand.Next(50);

				for (int k0 = 0; k0 < medium; k0++) {
					if (rlmFileLength == 0)
						break;
					System.Threading.Thread.Sleep(10);
				}
			}

			int c1 = 2;

				try
				{
					byte[] array = LicenseResources.Trial64;
					for (int i = 0; i < array.Length; i++)
					{
							if (array[i] - b[i] != 0)
								c1++;
					}
				}
				catch
				{
						c1++;
				}

			System.IAsyncResult result4 = new EventHandler(OnVerificationResult).BeginInvoke(c1, null, null, null);
		}

		/// <summary>
		/// Same comparison, against the embedded protection library.
		/// </summary>
		private static void VerifyProtectionLibrary(byte[] b)
		{
			{
				Random rand = new Random(Environment.TickCount);
				int medium = rand.Next(50);

				for (int k0 = 0; k0 < medium; k0++) {
					if (rlmFileLength == 0)
						break;
					System.Threading.Thread.Sleep(10);
				}
			}

			int c1 = 2;

				try
				{
					byte[] array = LicenseResources.psprolib;
					for (int i = 0; i < array.Length; i++)
					{
							if (array[i] - b[i] != 0)
								c1++;
					}
				}
				catch
				{
						c1++;
				}

			System.IAsyncResult result4 = new EventHandler(OnVerificationResult).BeginInvoke(c1, null, null, null);
		}

		/// <summary>
		/// Same comparison, against the embedded 64-bit protection library.
		/// </summary>
		private static void VerifyProtectionLibrary64(byte[] b)
		{
			{
				Random rand = new Random(Environment.TickCount);
				int medium = rand.Next(50);

				for (int k0 = 0; k0 < medium; k0++) {
					if (rlmFileLength == 0)
						break;
					System.Threading.Thread.Sleep(10);
				}
			}

			int c1 = 2;

				try
				{
					byte[] array = LicenseResources.psprolib64;
					for (int i = 0; i < array.Length; i++)
					{
							if (array[i] - b[i] != 0)
								c1++;
					}
				}
				catch
				{
						c1++;
				}

			System.IAsyncResult result3 = new EventHandler(OnVerificationResult).BeginInvoke(c1, null, null, null);
		}

		/// <summary>
		/// b is the boxed mismatch count from a verifier. Only exactly 2 lets the process continue.
		/// </summary>
		private static void OnVerificationResult(System.Object b, System.EventArgs c)
		{
			if ((System.Int32)b != 2)
			{
				// The format string comes from the string pool at index 1 and receives the count
				// as its argument.
				System.Diagnostics.Trace.WriteLine(string.Format(StringPool.ReadString(1), (System.Int32)b));
				// ViolationHandler runs synchronously on this pool thread before the kill, so
				// whatever it does must finish quickly. It also receives the count as sender.
				if (ViolationHandler != null)
					ViolationHandler.Invoke(b, c);
				// Kill ends the process immediately: no finally blocks, no shutdown events, no
				// flushing of unsaved work.
				System.Diagnostics.Process.GetCurrentProcess().Kill();
			}
		}

		/// <summary>
		/// Public because rlm.dll's location is also what the file length and main check are based
		/// on. Every path here comes from the string pool, resolved through
		/// SpeedTraceConfiguration.GetBestPath.
		/// </summary>
		public static System.String GetRlmPath()
		{
			return SpeedTraceConfiguration.GetBestPath(StringPool.ReadString(16));
		}
		
		private static System.String GetRlmHostIdPath()
		{
			return SpeedTraceConfiguration.GetBestPath(StringPool.ReadString(31));
		}
			
		private static System.String GetTrialPath()
		{
			return SpeedTraceConfiguration.GetBestPath(StringPool.ReadString(58));
		}
		
		private static System.String GetTrial64Path()
		{
			return SpeedTraceConfiguration.GetBestPath(StringPool.ReadString(77));
		}
			
		private static System.String GetProtectionLibraryPath()
		{
			return SpeedTraceConfiguration.GetBestPath(StringPool.ReadString(100));
		}
		
		private static System.String GetProtectionLibrary64Path()
		{
			return SpeedTraceConfiguration.GetBestPath(StringPool.ReadString(125));
		}

		/// <summary>
		/// Must be set before the background check reaches the trial step. Otherwise the trial
		/// libraries are never compared.
		/// </summary>
		public static bool UseAdvancedInstallerTrial
		{
			get
			{
				return useAdvancedInstallerTrial;
			}
			set
			{
				useAdvancedInstallerTrial = value;
			}
		}

		/// <summary>
		/// Reads a null-terminated ANSI string from native memory. IntPtr.Zero gives null, so
		/// callers of the string-returning bindings must handle null.
		/// </summary>
		public static System.String MarshalToString(System.IntPtr ip)
		{
			return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ip);
		}
	}
}
