namespace CYNEZA.Olap 
{
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class strings {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal strings() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CYNEZA.Olap.strings", typeof(strings).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		internal static string idsFDaddcalculatedmembers {
			get {
				return ResourceManager.GetString("idsFDaddcalculatedmembers", resourceCulture);
			}
		}
		
		internal static string idsFDaggregate {
			get {
				return ResourceManager.GetString("idsFDaggregate", resourceCulture);
			}
		}
		
		internal static string idsFDallmembersD {
			get {
				return ResourceManager.GetString("idsFDallmembersD", resourceCulture);
			}
		}
		
		internal static string idsFDallmembersL {
			get {
				return ResourceManager.GetString("idsFDallmembersL", resourceCulture);
			}
		}
		
		internal static string idsFDancestor {
			get {
				return ResourceManager.GetString("idsFDancestor", resourceCulture);
			}
		}
		
		internal static string idsFDancestorD {
			get {
				return ResourceManager.GetString("idsFDancestorD", resourceCulture);
			}
		}
		
		internal static string idsFDancestorL {
			get {
				return ResourceManager.GetString("idsFDancestorL", resourceCulture);
			}
		}
		
		internal static string idsFDancestorsD {
			get {
				return ResourceManager.GetString("idsFDancestorsD", resourceCulture);
			}
		}
		
		internal static string idsFDancestorsL {
			get {
				return ResourceManager.GetString("idsFDancestorsL", resourceCulture);
			}
		}
		
		internal static string idsFDascendants {
			get {
				return ResourceManager.GetString("idsFDascendants", resourceCulture);
			}
		}
		
		internal static string idsFDavg {
			get {
				return ResourceManager.GetString("idsFDavg", resourceCulture);
			}
		}
		
		internal static string idsFDaxis {
			get {
				return ResourceManager.GetString("idsFDaxis", resourceCulture);
			}
		}
		
		internal static string idsFDbottomcount {
			get {
				return ResourceManager.GetString("idsFDbottomcount", resourceCulture);
			}
		}
		
		internal static string idsFDbottompercent {
			get {
				return ResourceManager.GetString("idsFDbottompercent", resourceCulture);
			}
		}
		
		internal static string idsFDbottomsum {
			get {
				return ResourceManager.GetString("idsFDbottomsum", resourceCulture);
			}
		}
		
		internal static string idsFDcalculationcurrentpass {
			get {
				return ResourceManager.GetString("idsFDcalculationcurrentpass", resourceCulture);
			}
		}
		
		internal static string idsFDcalculationpassvalueN {
			get {
				return ResourceManager.GetString("idsFDcalculationpassvalueN", resourceCulture);
			}
		}
		
		internal static string idsFDcalculationpassvalueS {
			get {
				return ResourceManager.GetString("idsFDcalculationpassvalueS", resourceCulture);
			}
		}
		
		internal static string idsFDcall {
			get {
				return ResourceManager.GetString("idsFDcall", resourceCulture);
			}
		}
		
		internal static string idsFDchildren {
			get {
				return ResourceManager.GetString("idsFDchildren", resourceCulture);
			}
		}
		
		internal static string idsFDclosingperiod {
			get {
				return ResourceManager.GetString("idsFDclosingperiod", resourceCulture);
			}
		}
		
		internal static string idsFDcoalesceemptyN {
			get {
				return ResourceManager.GetString("idsFDcoalesceemptyN", resourceCulture);
			}
		}
		
		internal static string idsFDcoalesceemptyS {
			get {
				return ResourceManager.GetString("idsFDcoalesceemptyS", resourceCulture);
			}
		}
		
		internal static string idsFDcorrelation {
			get {
				return ResourceManager.GetString("idsFDcorrelation", resourceCulture);
			}
		}
		
		internal static string idsFDcount {
			get {
				return ResourceManager.GetString("idsFDcount", resourceCulture);
			}
		}
		
		internal static string idsFDcountD {
			get {
				return ResourceManager.GetString("idsFDcountD", resourceCulture);
			}
		}
		
		internal static string idsFDcountL {
			get {
				return ResourceManager.GetString("idsFDcountL", resourceCulture);
			}
		}
		
		internal static string idsFDcountS {
			get {
				return ResourceManager.GetString("idsFDcountS", resourceCulture);
			}
		}
		
		internal static string idsFDcountT {
			get {
				return ResourceManager.GetString("idsFDcountT", resourceCulture);
			}
		}
		
		internal static string idsFDcousin {
			get {
				return ResourceManager.GetString("idsFDcousin", resourceCulture);
			}
		}
		
		internal static string idsFDcovariance {
			get {
				return ResourceManager.GetString("idsFDcovariance", resourceCulture);
			}
		}
		
		internal static string idsFDcovarianceN {
			get {
				return ResourceManager.GetString("idsFDcovarianceN", resourceCulture);
			}
		}
		
		internal static string idsFDcrossjoin {
			get {
				return ResourceManager.GetString("idsFDcrossjoin", resourceCulture);
			}
		}
		
		internal static string idsFDcurrentmember {
			get {
				return ResourceManager.GetString("idsFDcurrentmember", resourceCulture);
			}
		}
		
		internal static string idsFDdatamember {
			get {
				return ResourceManager.GetString("idsFDdatamember", resourceCulture);
			}
		}
		
		internal static string idsFDdefaultmemberD {
			get {
				return ResourceManager.GetString("idsFDdefaultmemberD", resourceCulture);
			}
		}
		
		internal static string idsFDdefaultmemberH {
			get {
				return ResourceManager.GetString("idsFDdefaultmemberH", resourceCulture);
			}
		}
		
		internal static string idsFDdescendantsD {
			get {
				return ResourceManager.GetString("idsFDdescendantsD", resourceCulture);
			}
		}
		
		internal static string idsFDdescendantsL {
			get {
				return ResourceManager.GetString("idsFDdescendantsL", resourceCulture);
			}
		}
		
		internal static string idsFDdimensionH {
			get {
				return ResourceManager.GetString("idsFDdimensionH", resourceCulture);
			}
		}
		
		internal static string idsFDdimensionL {
			get {
				return ResourceManager.GetString("idsFDdimensionL", resourceCulture);
			}
		}
		
		internal static string idsFDdimensionM {
			get {
				return ResourceManager.GetString("idsFDdimensionM", resourceCulture);
			}
		}
		
		internal static string idsFDdimensionsN {
			get {
				return ResourceManager.GetString("idsFDdimensionsN", resourceCulture);
			}
		}
		
		internal static string idsFDdimensionsS {
			get {
				return ResourceManager.GetString("idsFDdimensionsS", resourceCulture);
			}
		}
		
		internal static string idsFDdistinct {
			get {
				return ResourceManager.GetString("idsFDdistinct", resourceCulture);
			}
		}
		
		internal static string idsFDdistinctcount {
			get {
				return ResourceManager.GetString("idsFDdistinctcount", resourceCulture);
			}
		}
		
		internal static string idsFDdrilldownlevelbottom {
			get {
				return ResourceManager.GetString("idsFDdrilldownlevelbottom", resourceCulture);
			}
		}
		
		internal static string idsFDdrilldownlevelI {
			get {
				return ResourceManager.GetString("idsFDdrilldownlevelI", resourceCulture);
			}
		}
		
		internal static string idsFDdrilldownlevelL {
			get {
				return ResourceManager.GetString("idsFDdrilldownlevelL", resourceCulture);
			}
		}
		
		internal static string idsFDdrilldownleveltop {
			get {
				return ResourceManager.GetString("idsFDdrilldownleveltop", resourceCulture);
			}
		}
		
		internal static string idsFDdrilldownmember {
			get {
				return ResourceManager.GetString("idsFDdrilldownmember", resourceCulture);
			}
		}
		
		internal static string idsFDdrilldownmemberbottom {
			get {
				return ResourceManager.GetString("idsFDdrilldownmemberbottom", resourceCulture);
			}
		}
		
		internal static string idsFDdrilldownmembertop {
			get {
				return ResourceManager.GetString("idsFDdrilldownmembertop", resourceCulture);
			}
		}
		
		internal static string idsFDdrilluplevel {
			get {
				return ResourceManager.GetString("idsFDdrilluplevel", resourceCulture);
			}
		}
		
		internal static string idsFDdrillupmember {
			get {
				return ResourceManager.GetString("idsFDdrillupmember", resourceCulture);
			}
		}
		
		internal static string idsFDexcept {
			get {
				return ResourceManager.GetString("idsFDexcept", resourceCulture);
			}
		}
		
		internal static string idsFDextract {
			get {
				return ResourceManager.GetString("idsFDextract", resourceCulture);
			}
		}
		
		internal static string idsFDfilter {
			get {
				return ResourceManager.GetString("idsFDfilter", resourceCulture);
			}
		}
		
		internal static string idsFDfirstchild {
			get {
				return ResourceManager.GetString("idsFDfirstchild", resourceCulture);
			}
		}
		
		internal static string idsFDfirstsibling {
			get {
				return ResourceManager.GetString("idsFDfirstsibling", resourceCulture);
			}
		}
		
		internal static string idsFDgenerate {
			get {
				return ResourceManager.GetString("idsFDgenerate", resourceCulture);
			}
		}
		
		internal static string idsFDgenerateS {
			get {
				return ResourceManager.GetString("idsFDgenerateS", resourceCulture);
			}
		}
		
		internal static string idsFDhead {
			get {
				return ResourceManager.GetString("idsFDhead", resourceCulture);
			}
		}
		
		internal static string idsFDhierarchize {
			get {
				return ResourceManager.GetString("idsFDhierarchize", resourceCulture);
			}
		}
		
		internal static string idsFDhierarchyL {
			get {
				return ResourceManager.GetString("idsFDhierarchyL", resourceCulture);
			}
		}
		
		internal static string idsFDhierarchyM {
			get {
				return ResourceManager.GetString("idsFDhierarchyM", resourceCulture);
			}
		}
		
		internal static string idsFDignore {
			get {
				return ResourceManager.GetString("idsFDignore", resourceCulture);
			}
		}
		
		internal static string idsFDiifN {
			get {
				return ResourceManager.GetString("idsFDiifN", resourceCulture);
			}
		}
		
		internal static string idsFDiifS {
			get {
				return ResourceManager.GetString("idsFDiifS", resourceCulture);
			}
		}
		
		internal static string idsFDintersect {
			get {
				return ResourceManager.GetString("idsFDintersect", resourceCulture);
			}
		}
		
		internal static string idsFDis {
			get {
				return ResourceManager.GetString("idsFDis", resourceCulture);
			}
		}
		
		internal static string idsFDisempty {
			get {
				return ResourceManager.GetString("idsFDisempty", resourceCulture);
			}
		}
		
		internal static string idsFDisgeneration {
			get {
				return ResourceManager.GetString("idsFDisgeneration", resourceCulture);
			}
		}
		
		internal static string idsFDisleaf {
			get {
				return ResourceManager.GetString("idsFDisleaf", resourceCulture);
			}
		}
		
		internal static string idsFDissibling {
			get {
				return ResourceManager.GetString("idsFDissibling", resourceCulture);
			}
		}
		
		internal static string idsFDitem {
			get {
				return ResourceManager.GetString("idsFDitem", resourceCulture);
			}
		}
		
		internal static string idsFDitemT {
			get {
				return ResourceManager.GetString("idsFDitemT", resourceCulture);
			}
		}
		
		internal static string idsFDlag {
			get {
				return ResourceManager.GetString("idsFDlag", resourceCulture);
			}
		}
		
		internal static string idsFDlastchild {
			get {
				return ResourceManager.GetString("idsFDlastchild", resourceCulture);
			}
		}
		
		internal static string idsFDlastperiods {
			get {
				return ResourceManager.GetString("idsFDlastperiods", resourceCulture);
			}
		}
		
		internal static string idsFDlastsibling {
			get {
				return ResourceManager.GetString("idsFDlastsibling", resourceCulture);
			}
		}
		
		internal static string idsFDlead {
			get {
				return ResourceManager.GetString("idsFDlead", resourceCulture);
			}
		}
		
		internal static string idsFDlevel {
			get {
				return ResourceManager.GetString("idsFDlevel", resourceCulture);
			}
		}
		
		internal static string idsFDlevelsN {
			get {
				return ResourceManager.GetString("idsFDlevelsN", resourceCulture);
			}
		}
		
		internal static string idsFDlevelsS {
			get {
				return ResourceManager.GetString("idsFDlevelsS", resourceCulture);
			}
		}
		
		internal static string idsFDlinkmember {
			get {
				return ResourceManager.GetString("idsFDlinkmember", resourceCulture);
			}
		}
		
		internal static string idsFDlinregintercept {
			get {
				return ResourceManager.GetString("idsFDlinregintercept", resourceCulture);
			}
		}
		
		internal static string idsFDlinregpoint {
			get {
				return ResourceManager.GetString("idsFDlinregpoint", resourceCulture);
			}
		}
		
		internal static string idsFDlinregr2 {
			get {
				return ResourceManager.GetString("idsFDlinregr2", resourceCulture);
			}
		}
		
		internal static string idsFDlinregslope {
			get {
				return ResourceManager.GetString("idsFDlinregslope", resourceCulture);
			}
		}
		
		internal static string idsFDlinregvariance {
			get {
				return ResourceManager.GetString("idsFDlinregvariance", resourceCulture);
			}
		}
		
		internal static string idsFDlookupcubeN {
			get {
				return ResourceManager.GetString("idsFDlookupcubeN", resourceCulture);
			}
		}
		
		internal static string idsFDlookupcubeS {
			get {
				return ResourceManager.GetString("idsFDlookupcubeS", resourceCulture);
			}
		}
		
		internal static string idsFDmax {
			get {
				return ResourceManager.GetString("idsFDmax", resourceCulture);
			}
		}
		
		internal static string idsFDmedian {
			get {
				return ResourceManager.GetString("idsFDmedian", resourceCulture);
			}
		}
		
		internal static string idsFDmembers {
			get {
				return ResourceManager.GetString("idsFDmembers", resourceCulture);
			}
		}
		
		internal static string idsFDmembersD {
			get {
				return ResourceManager.GetString("idsFDmembersD", resourceCulture);
			}
		}
		
		internal static string idsFDmembersH {
			get {
				return ResourceManager.GetString("idsFDmembersH", resourceCulture);
			}
		}
		
		internal static string idsFDmembersL {
			get {
				return ResourceManager.GetString("idsFDmembersL", resourceCulture);
			}
		}
		
		internal static string idsFDmembertostr {
			get {
				return ResourceManager.GetString("idsFDmembertostr", resourceCulture);
			}
		}
		
		internal static string idsFDmin {
			get {
				return ResourceManager.GetString("idsFDmin", resourceCulture);
			}
		}
		
		internal static string idsFDmtd {
			get {
				return ResourceManager.GetString("idsFDmtd", resourceCulture);
			}
		}
		
		internal static string idsFDnameD {
			get {
				return ResourceManager.GetString("idsFDnameD", resourceCulture);
			}
		}
		
		internal static string idsFDnameH {
			get {
				return ResourceManager.GetString("idsFDnameH", resourceCulture);
			}
		}
		
		internal static string idsFDnameL {
			get {
				return ResourceManager.GetString("idsFDnameL", resourceCulture);
			}
		}
		
		internal static string idsFDnameM {
			get {
				return ResourceManager.GetString("idsFDnameM", resourceCulture);
			}
		}
		
		internal static string idsFDnametoset {
			get {
				return ResourceManager.GetString("idsFDnametoset", resourceCulture);
			}
		}
		
		internal static string idsFDnextmember {
			get {
				return ResourceManager.GetString("idsFDnextmember", resourceCulture);
			}
		}
		
		internal static string idsFDnonemptycrossjoin {
			get {
				return ResourceManager.GetString("idsFDnonemptycrossjoin", resourceCulture);
			}
		}
		
		internal static string idsFDopeningperiod {
			get {
				return ResourceManager.GetString("idsFDopeningperiod", resourceCulture);
			}
		}
		
		internal static string idsFDorder {
			get {
				return ResourceManager.GetString("idsFDorder", resourceCulture);
			}
		}
		
		internal static string idsFDordinal {
			get {
				return ResourceManager.GetString("idsFDordinal", resourceCulture);
			}
		}
		
		internal static string idsFDparallelperiod {
			get {
				return ResourceManager.GetString("idsFDparallelperiod", resourceCulture);
			}
		}
		
		internal static string idsFDparent {
			get {
				return ResourceManager.GetString("idsFDparent", resourceCulture);
			}
		}
		
		internal static string idsFDperiodstodate {
			get {
				return ResourceManager.GetString("idsFDperiodstodate", resourceCulture);
			}
		}
		
		internal static string idsFDpredict {
			get {
				return ResourceManager.GetString("idsFDpredict", resourceCulture);
			}
		}
		
		internal static string idsFDprevmember {
			get {
				return ResourceManager.GetString("idsFDprevmember", resourceCulture);
			}
		}
		
		internal static string idsFDproperties {
			get {
				return ResourceManager.GetString("idsFDproperties", resourceCulture);
			}
		}
		
		internal static string idsFDqtd {
			get {
				return ResourceManager.GetString("idsFDqtd", resourceCulture);
			}
		}
		
		internal static string idsFDrank {
			get {
				return ResourceManager.GetString("idsFDrank", resourceCulture);
			}
		}
		
		internal static string idsFDrollupchildren {
			get {
				return ResourceManager.GetString("idsFDrollupchildren", resourceCulture);
			}
		}
		
		internal static string idsFDsettoarray {
			get {
				return ResourceManager.GetString("idsFDsettoarray", resourceCulture);
			}
		}
		
		internal static string idsFDsettostr {
			get {
				return ResourceManager.GetString("idsFDsettostr", resourceCulture);
			}
		}
		
		internal static string idsFDsiblings {
			get {
				return ResourceManager.GetString("idsFDsiblings", resourceCulture);
			}
		}
		
		internal static string idsFDstddev {
			get {
				return ResourceManager.GetString("idsFDstddev", resourceCulture);
			}
		}
		
		internal static string idsFDstddevP {
			get {
				return ResourceManager.GetString("idsFDstddevP", resourceCulture);
			}
		}
		
		internal static string idsFDstdev {
			get {
				return ResourceManager.GetString("idsFDstdev", resourceCulture);
			}
		}
		
		internal static string idsFDstdevP {
			get {
				return ResourceManager.GetString("idsFDstdevP", resourceCulture);
			}
		}
		
		internal static string idsFDstripcalculatedmembers {
			get {
				return ResourceManager.GetString("idsFDstripcalculatedmembers", resourceCulture);
			}
		}
		
		internal static string idsFDstrtomember {
			get {
				return ResourceManager.GetString("idsFDstrtomember", resourceCulture);
			}
		}
		
		internal static string idsFDstrtoset {
			get {
				return ResourceManager.GetString("idsFDstrtoset", resourceCulture);
			}
		}
		
		internal static string idsFDstrtotuple {
			get {
				return ResourceManager.GetString("idsFDstrtotuple", resourceCulture);
			}
		}
		
		internal static string idsFDstrtovalue {
			get {
				return ResourceManager.GetString("idsFDstrtovalue", resourceCulture);
			}
		}
		
		internal static string idsFDsubset {
			get {
				return ResourceManager.GetString("idsFDsubset", resourceCulture);
			}
		}
		
		internal static string idsFDsum {
			get {
				return ResourceManager.GetString("idsFDsum", resourceCulture);
			}
		}
		
		internal static string idsFDtail {
			get {
				return ResourceManager.GetString("idsFDtail", resourceCulture);
			}
		}
		
		internal static string idsFDTm1DrillDownMember {
			get {
				return ResourceManager.GetString("idsFDTm1DrillDownMember", resourceCulture);
			}
		}
		
		internal static string idsFDTm1FilterByLevel {
			get {
				return ResourceManager.GetString("idsFDTm1FilterByLevel", resourceCulture);
			}
		}
		
		internal static string idsFDTm1FilterByPattern {
			get {
				return ResourceManager.GetString("idsFDTm1FilterByPattern", resourceCulture);
			}
		}
		
		internal static string idsFDTm1Sort {
			get {
				return ResourceManager.GetString("idsFDTm1Sort", resourceCulture);
			}
		}
		
		internal static string idsFDTm1SortByIndex {
			get {
				return ResourceManager.GetString("idsFDTm1SortByIndex", resourceCulture);
			}
		}
		
		internal static string idsFDTm1SubsetAll {
			get {
				return ResourceManager.GetString("idsFDTm1SubsetAll", resourceCulture);
			}
		}
		
		internal static string idsFDtoggledrillstate {
			get {
				return ResourceManager.GetString("idsFDtoggledrillstate", resourceCulture);
			}
		}
		
		internal static string idsFDtopcount {
			get {
				return ResourceManager.GetString("idsFDtopcount", resourceCulture);
			}
		}
		
		internal static string idsFDtoppercent {
			get {
				return ResourceManager.GetString("idsFDtoppercent", resourceCulture);
			}
		}
		
		internal static string idsFDtopsum {
			get {
				return ResourceManager.GetString("idsFDtopsum", resourceCulture);
			}
		}
		
		internal static string idsFDtupletostr {
			get {
				return ResourceManager.GetString("idsFDtupletostr", resourceCulture);
			}
		}
		
		internal static string idsFDunion {
			get {
				return ResourceManager.GetString("idsFDunion", resourceCulture);
			}
		}
		
		internal static string idsFDuniquenameD {
			get {
				return ResourceManager.GetString("idsFDuniquenameD", resourceCulture);
			}
		}
		
		internal static string idsFDuniquenameH {
			get {
				return ResourceManager.GetString("idsFDuniquenameH", resourceCulture);
			}
		}
		
		internal static string idsFDuniquenameL {
			get {
				return ResourceManager.GetString("idsFDuniquenameL", resourceCulture);
			}
		}
		
		internal static string idsFDuniquenameM {
			get {
				return ResourceManager.GetString("idsFDuniquenameM", resourceCulture);
			}
		}
		
		internal static string idsFDusername {
			get {
				return ResourceManager.GetString("idsFDusername", resourceCulture);
			}
		}
		
		internal static string idsFDvalidmeasure {
			get {
				return ResourceManager.GetString("idsFDvalidmeasure", resourceCulture);
			}
		}
		
		internal static string idsFDvalueM {
			get {
				return ResourceManager.GetString("idsFDvalueM", resourceCulture);
			}
		}
		
		internal static string idsFDvar {
			get {
				return ResourceManager.GetString("idsFDvar", resourceCulture);
			}
		}
		
		internal static string idsFDvariance {
			get {
				return ResourceManager.GetString("idsFDvariance", resourceCulture);
			}
		}
		
		internal static string idsFDvarianceP {
			get {
				return ResourceManager.GetString("idsFDvarianceP", resourceCulture);
			}
		}
		
		internal static string idsFDvarP {
			get {
				return ResourceManager.GetString("idsFDvarP", resourceCulture);
			}
		}
		
		internal static string idsFDvisualtotals {
			get {
				return ResourceManager.GetString("idsFDvisualtotals", resourceCulture);
			}
		}
		
		internal static string idsFDwtd {
			get {
				return ResourceManager.GetString("idsFDwtd", resourceCulture);
			}
		}
		
		internal static string idsFDytd {
			get {
				return ResourceManager.GetString("idsFDytd", resourceCulture);
			}
		}
		
		internal static string idsFPaddcalculatedmembers {
			get {
				return ResourceManager.GetString("idsFPaddcalculatedmembers", resourceCulture);
			}
		}
		
		internal static string idsFPaggregate {
			get {
				return ResourceManager.GetString("idsFPaggregate", resourceCulture);
			}
		}
		
		internal static string idsFPallmembersD {
			get {
				return ResourceManager.GetString("idsFPallmembersD", resourceCulture);
			}
		}
		
		internal static string idsFPallmembersL {
			get {
				return ResourceManager.GetString("idsFPallmembersL", resourceCulture);
			}
		}
		
		internal static string idsFPancestorD {
			get {
				return ResourceManager.GetString("idsFPancestorD", resourceCulture);
			}
		}
		
		internal static string idsFPancestorL {
			get {
				return ResourceManager.GetString("idsFPancestorL", resourceCulture);
			}
		}
		
		internal static string idsFPancestorsD {
			get {
				return ResourceManager.GetString("idsFPancestorsD", resourceCulture);
			}
		}
		
		internal static string idsFPancestorsL {
			get {
				return ResourceManager.GetString("idsFPancestorsL", resourceCulture);
			}
		}
		
		internal static string idsFPascendants {
			get {
				return ResourceManager.GetString("idsFPascendants", resourceCulture);
			}
		}
		
		internal static string idsFPavg {
			get {
				return ResourceManager.GetString("idsFPavg", resourceCulture);
			}
		}
		
		internal static string idsFPaxis {
			get {
				return ResourceManager.GetString("idsFPaxis", resourceCulture);
			}
		}
		
		internal static string idsFPbottomcount {
			get {
				return ResourceManager.GetString("idsFPbottomcount", resourceCulture);
			}
		}
		
		internal static string idsFPbottompercent {
			get {
				return ResourceManager.GetString("idsFPbottompercent", resourceCulture);
			}
		}
		
		internal static string idsFPbottomsum {
			get {
				return ResourceManager.GetString("idsFPbottomsum", resourceCulture);
			}
		}
		
		internal static string idsFPcalculationcurrentpass {
			get {
				return ResourceManager.GetString("idsFPcalculationcurrentpass", resourceCulture);
			}
		}
		
		internal static string idsFPcalculationpassvalueN {
			get {
				return ResourceManager.GetString("idsFPcalculationpassvalueN", resourceCulture);
			}
		}
		
		internal static string idsFPcalculationpassvalueS {
			get {
				return ResourceManager.GetString("idsFPcalculationpassvalueS", resourceCulture);
			}
		}
		
		internal static string idsFPcall {
			get {
				return ResourceManager.GetString("idsFPcall", resourceCulture);
			}
		}
		
		internal static string idsFPchildren {
			get {
				return ResourceManager.GetString("idsFPchildren", resourceCulture);
			}
		}
		
		internal static string idsFPclosingperiod {
			get {
				return ResourceManager.GetString("idsFPclosingperiod", resourceCulture);
			}
		}
		
		internal static string idsFPcoalesceemptyN {
			get {
				return ResourceManager.GetString("idsFPcoalesceemptyN", resourceCulture);
			}
		}
		
		internal static string idsFPcoalesceemptyS {
			get {
				return ResourceManager.GetString("idsFPcoalesceemptyS", resourceCulture);
			}
		}
		
		internal static string idsFPcorrelation {
			get {
				return ResourceManager.GetString("idsFPcorrelation", resourceCulture);
			}
		}
		
		internal static string idsFPcount {
			get {
				return ResourceManager.GetString("idsFPcount", resourceCulture);
			}
		}
		
		internal static string idsFPcountD {
			get {
				return ResourceManager.GetString("idsFPcountD", resourceCulture);
			}
		}
		
		internal static string idsFPcountL {
			get {
				return ResourceManager.GetString("idsFPcountL", resourceCulture);
			}
		}
		
		internal static string idsFPcountS {
			get {
				return ResourceManager.GetString("idsFPcountS", resourceCulture);
			}
		}
		
		internal static string idsFPcountT {
			get {
				return ResourceManager.GetString("idsFPcountT", resourceCulture);
			}
		}
		
		internal static string idsFPcousin {
			get {
				return ResourceManager.GetString("idsFPcousin", resourceCulture);
			}
		}
		
		internal static string idsFPcovariance {
			get {
				return ResourceManager.GetString("idsFPcovariance", resourceCulture);
			}
		}
		
		internal static string idsFPcovarianceN {
			get {
				return ResourceManager.GetString("idsFPcovarianceN", resourceCulture);
			}
		}
		
		internal static string idsFPcrossjoin {
			get {
				return ResourceManager.GetString("idsFPcrossjoin", resourceCulture);
			}
		}
		
		internal static string idsFPcurrent {
			get {
				return ResourceManager.GetString("idsFPcurrent", resourceCulture);
			}
		}
		
		internal static string idsFPcurrentmember {
			get {
				return ResourceManager.GetString("idsFPcurrentmember", resourceCulture);
			}
		}
		
		internal static string idsFPdatamember {
			get {
				return ResourceManager.GetString("idsFPdatamember", resourceCulture);
			}
		}
		
		internal static string idsFPdefaultmemberD {
			get {
				return ResourceManager.GetString("idsFPdefaultmemberD", resourceCulture);
			}
		}
		
		internal static string idsFPdefaultmemberH {
			get {
				return ResourceManager.GetString("idsFPdefaultmemberH", resourceCulture);
			}
		}
		
		internal static string idsFPdescendantsD {
			get {
				return ResourceManager.GetString("idsFPdescendantsD", resourceCulture);
			}
		}
		
		internal static string idsFPdescendantsL {
			get {
				return ResourceManager.GetString("idsFPdescendantsL", resourceCulture);
			}
		}
		
		internal static string idsFPdimensionH {
			get {
				return ResourceManager.GetString("idsFPdimensionH", resourceCulture);
			}
		}
		
		internal static string idsFPdimensionL {
			get {
				return ResourceManager.GetString("idsFPdimensionL", resourceCulture);
			}
		}
		
		internal static string idsFPdimensionM {
			get {
				return ResourceManager.GetString("idsFPdimensionM", resourceCulture);
			}
		}
		
		internal static string idsFPdimensionsN {
			get {
				return ResourceManager.GetString("idsFPdimensionsN", resourceCulture);
			}
		}
		
		internal static string idsFPdimensionsS {
			get {
				return ResourceManager.GetString("idsFPdimensionsS", resourceCulture);
			}
		}
		
		internal static string idsFPdistinct {
			get {
				return ResourceManager.GetString("idsFPdistinct", resourceCulture);
			}
		}
		
		internal static string idsFPdistinctcount {
			get {
				return ResourceManager.GetString("idsFPdistinctcount", resourceCulture);
			}
		}
		
		internal static string idsFPdrilldownlevelbottom {
			get {
				return ResourceManager.GetString("idsFPdrilldownlevelbottom", resourceCulture);
			}
		}
		
		internal static string idsFPdrilldownlevelI {
			get {
				return ResourceManager.GetString("idsFPdrilldownlevelI", resourceCulture);
			}
		}
		
		internal static string idsFPdrilldownlevelL {
			get {
				return ResourceManager.GetString("idsFPdrilldownlevelL", resourceCulture);
			}
		}
		
		internal static string idsFPdrilldownlevetop {
			get {
				return ResourceManager.GetString("idsFPdrilldownlevetop", resourceCulture);
			}
		}
		
		internal static string idsFPdrilldownmember {
			get {
				return ResourceManager.GetString("idsFPdrilldownmember", resourceCulture);
			}
		}
		
		internal static string idsFPdrilldownmemberbottom {
			get {
				return ResourceManager.GetString("idsFPdrilldownmemberbottom", resourceCulture);
			}
		}
		
		internal static string idsFPdrilldownmembertop {
			get {
				return ResourceManager.GetString("idsFPdrilldownmembertop", resourceCulture);
			}
		}
		
		internal static string idsFPdrilluplevel {
			get {
				return ResourceManager.GetString("idsFPdrilluplevel", resourceCulture);
			}
		}
		
		internal static string idsFPdrillupmember {
			get {
				return ResourceManager.GetString("idsFPdrillupmember", resourceCulture);
			}
		}
		
		internal static string idsFPexcept {
			get {
				return ResourceManager.GetString("idsFPexcept", resourceCulture);
			}
		}
		
		internal static string idsFPextract {
			get {
				return ResourceManager.GetString("idsFPextract", resourceCulture);
			}
		}
		
		internal static string idsFPfilter {
			get {
				return ResourceManager.GetString("idsFPfilter", resourceCulture);
			}
		}
		
		internal static string idsFPfirstchild {
			get {
				return ResourceManager.GetString("idsFPfirstchild", resourceCulture);
			}
		}
		
		internal static string idsFPfirstsibling {
			get {
				return ResourceManager.GetString("idsFPfirstsibling", resourceCulture);
			}
		}
		
		internal static string idsFPgenerate {
			get {
				return ResourceManager.GetString("idsFPgenerate", resourceCulture);
			}
		}
		
		internal static string idsFPgenerateS {
			get {
				return ResourceManager.GetString("idsFPgenerateS", resourceCulture);
			}
		}
		
		internal static string idsFPhead {
			get {
				return ResourceManager.GetString("idsFPhead", resourceCulture);
			}
		}
		
		internal static string idsFPhierarchize {
			get {
				return ResourceManager.GetString("idsFPhierarchize", resourceCulture);
			}
		}
		
		internal static string idsFPhierarchyL {
			get {
				return ResourceManager.GetString("idsFPhierarchyL", resourceCulture);
			}
		}
		
		internal static string idsFPhierarchyM {
			get {
				return ResourceManager.GetString("idsFPhierarchyM", resourceCulture);
			}
		}
		
		internal static string idsFPignore {
			get {
				return ResourceManager.GetString("idsFPignore", resourceCulture);
			}
		}
		
		internal static string idsFPiifN {
			get {
				return ResourceManager.GetString("idsFPiifN", resourceCulture);
			}
		}
		
		internal static string idsFPiifS {
			get {
				return ResourceManager.GetString("idsFPiifS", resourceCulture);
			}
		}
		
		internal static string idsFPintersect {
			get {
				return ResourceManager.GetString("idsFPintersect", resourceCulture);
			}
		}
		
		internal static string idsFPisancestor {
			get {
				return ResourceManager.GetString("idsFPisancestor", resourceCulture);
			}
		}
		
		internal static string idsFPisempty {
			get {
				return ResourceManager.GetString("idsFPisempty", resourceCulture);
			}
		}
		
		internal static string idsFPisgeneration {
			get {
				return ResourceManager.GetString("idsFPisgeneration", resourceCulture);
			}
		}
		
		internal static string idsFPisleaf {
			get {
				return ResourceManager.GetString("idsFPisleaf", resourceCulture);
			}
		}
		
		internal static string idsFPissibling {
			get {
				return ResourceManager.GetString("idsFPissibling", resourceCulture);
			}
		}
		
		internal static string idsFPitem {
			get {
				return ResourceManager.GetString("idsFPitem", resourceCulture);
			}
		}
		
		internal static string idsFPitemT {
			get {
				return ResourceManager.GetString("idsFPitemT", resourceCulture);
			}
		}
		
		internal static string idsFPlag {
			get {
				return ResourceManager.GetString("idsFPlag", resourceCulture);
			}
		}
		
		internal static string idsFPlastchild {
			get {
				return ResourceManager.GetString("idsFPlastchild", resourceCulture);
			}
		}
		
		internal static string idsFPlastperiods {
			get {
				return ResourceManager.GetString("idsFPlastperiods", resourceCulture);
			}
		}
		
		internal static string idsFPlastsibling {
			get {
				return ResourceManager.GetString("idsFPlastsibling", resourceCulture);
			}
		}
		
		internal static string idsFPlead {
			get {
				return ResourceManager.GetString("idsFPlead", resourceCulture);
			}
		}
		
		internal static string idsFPlevel {
			get {
				return ResourceManager.GetString("idsFPlevel", resourceCulture);
			}
		}
		
		internal static string idsFPlevelsN {
			get {
				return ResourceManager.GetString("idsFPlevelsN", resourceCulture);
			}
		}
		
		internal static string idsFPlevelsS {
			get {
				return ResourceManager.GetString("idsFPlevelsS", resourceCulture);
			}
		}
		
		internal static string idsFPlinkmember {
			get {
				return ResourceManager.GetString("idsFPlinkmember", resourceCulture);
			}
		}
		
		internal static string idsFPlinregintercept {
			get {
				return ResourceManager.GetString("idsFPlinregintercept", resourceCulture);
			}
		}
		
		internal static string idsFPlinregpoint {
			get {
				return ResourceManager.GetString("idsFPlinregpoint", resourceCulture);
			}
		}
		
		internal static string idsFPlinregr2 {
			get {
				return ResourceManager.GetString("idsFPlinregr2", resourceCulture);
			}
		}
		
		internal static string idsFPlinregslope {
			get {
				return ResourceManager.GetString("idsFPlinregslope", resourceCulture);
			}
		}
		
		internal static string idsFPlinregvariance {
			get {
				return ResourceManager.GetString("idsFPlinregvariance", resourceCulture);
			}
		}
		
		internal static string idsFPlookupcubeN {
			get {
				return ResourceManager.GetString("idsFPlookupcubeN", resourceCulture);
			}
		}
		
		internal static string idsFPlookupcubeS {
			get {
				return ResourceManager.GetString("idsFPlookupcubeS", resourceCulture);
			}
		}
		
		internal static string idsFPmax {
			get {
				return ResourceManager.GetString("idsFPmax", resourceCulture);
			}
		}
		
		internal static string idsFPmedian {
			get {
				return ResourceManager.GetString("idsFPmedian", resourceCulture);
			}
		}
		
		internal static string idsFPmembers {
			get {
				return ResourceManager.GetString("idsFPmembers", resourceCulture);
			}
		}
		
		internal static string idsFPmembersD {
			get {
				return ResourceManager.GetString("idsFPmembersD", resourceCulture);
			}
		}
		
		internal static string idsFPmembersH {
			get {
				return ResourceManager.GetString("idsFPmembersH", resourceCulture);
			}
		}
		
		internal static string idsFPmembersL {
			get {
				return ResourceManager.GetString("idsFPmembersL", resourceCulture);
			}
		}
		
		internal static string idsFPmembertostr {
			get {
				return ResourceManager.GetString("idsFPmembertostr", resourceCulture);
			}
		}
		
		internal static string idsFPmin {
			get {
				return ResourceManager.GetString("idsFPmin", resourceCulture);
			}
		}
		
		internal static string idsFPmtd {
			get {
				return ResourceManager.GetString("idsFPmtd", resourceCulture);
			}
		}
		
		internal static string idsFPnameD {
			get {
				return ResourceManager.GetString("idsFPnameD", resourceCulture);
			}
		}
		
		internal static string idsFPnameH {
			get {
				return ResourceManager.GetString("idsFPnameH", resourceCulture);
			}
		}
		
		internal static string idsFPnameL {
			get {
				return ResourceManager.GetString("idsFPnameL", resourceCulture);
			}
		}
		
		internal static string idsFPnameM {
			get {
				return ResourceManager.GetString("idsFPnameM", resourceCulture);
			}
		}
		
		internal static string idsFPnametoset {
			get {
				return ResourceManager.GetString("idsFPnametoset", resourceCulture);
			}
		}
		
		internal static string idsFPnextmember {
			get {
				return ResourceManager.GetString("idsFPnextmember", resourceCulture);
			}
		}
		
		internal static string idsFPnonemptycrossjoin {
			get {
				return ResourceManager.GetString("idsFPnonemptycrossjoin", resourceCulture);
			}
		}
		
		internal static string idsFPopeningperiod {
			get {
				return ResourceManager.GetString("idsFPopeningperiod", resourceCulture);
			}
		}
		
		internal static string idsFPorder {
			get {
				return ResourceManager.GetString("idsFPorder", resourceCulture);
			}
		}
		
		internal static string idsFPordinal {
			get {
				return ResourceManager.GetString("idsFPordinal", resourceCulture);
			}
		}
		
		internal static string idsFPparallelperiod {
			get {
				return ResourceManager.GetString("idsFPparallelperiod", resourceCulture);
			}
		}
		
		internal static string idsFPparent {
			get {
				return ResourceManager.GetString("idsFPparent", resourceCulture);
			}
		}
		
		internal static string idsFPperiodstodate {
			get {
				return ResourceManager.GetString("idsFPperiodstodate", resourceCulture);
			}
		}
		
		internal static string idsFPpredict {
			get {
				return ResourceManager.GetString("idsFPpredict", resourceCulture);
			}
		}
		
		internal static string idsFPprevmember {
			get {
				return ResourceManager.GetString("idsFPprevmember", resourceCulture);
			}
		}
		
		internal static string idsFPproperties {
			get {
				return ResourceManager.GetString("idsFPproperties", resourceCulture);
			}
		}
		
		internal static string idsFPqtd {
			get {
				return ResourceManager.GetString("idsFPqtd", resourceCulture);
			}
		}
		
		internal static string idsFPrank {
			get {
				return ResourceManager.GetString("idsFPrank", resourceCulture);
			}
		}
		
		internal static string idsFProllupchildren {
			get {
				return ResourceManager.GetString("idsFProllupchildren", resourceCulture);
			}
		}
		
		internal static string idsFPsettoarray {
			get {
				return ResourceManager.GetString("idsFPsettoarray", resourceCulture);
			}
		}
		
		internal static string idsFPsettostr {
			get {
				return ResourceManager.GetString("idsFPsettostr", resourceCulture);
			}
		}
		
		internal static string idsFPsiblings {
			get {
				return ResourceManager.GetString("idsFPsiblings", resourceCulture);
			}
		}
		
		internal static string idsFPstddev {
			get {
				return ResourceManager.GetString("idsFPstddev", resourceCulture);
			}
		}
		
		internal static string idsFPstddevP {
			get {
				return ResourceManager.GetString("idsFPstddevP", resourceCulture);
			}
		}
		
		internal static string idsFPstdev {
			get {
				return ResourceManager.GetString("idsFPstdev", resourceCulture);
			}
		}
		
		internal static string idsFPstdevP {
			get {
				return ResourceManager.GetString("idsFPstdevP", resourceCulture);
			}
		}
		
		internal static string idsFPstripcalculatedmembers {
			get {
				return ResourceManager.GetString("idsFPstripcalculatedmembers", resourceCulture);
			}
		}
		
		internal static string idsFPstrtomember {
			get {
				return ResourceManager.GetString("idsFPstrtomember", resourceCulture);
			}
		}
		
		internal static string idsFPstrtoset {
			get {
				return ResourceManager.GetString("idsFPstrtoset", resourceCulture);
			}
		}
		
		internal static string idsFPstrtotuple {
			get {
				return ResourceManager.GetString("idsFPstrtotuple", resourceCulture);
			}
		}
		
		internal static string idsFPstrtovalue {
			get {
				return ResourceManager.GetString("idsFPstrtovalue", resourceCulture);
			}
		}
		
		internal static string idsFPsubset {
			get {
				return ResourceManager.GetString("idsFPsubset", resourceCulture);
			}
		}
		
		internal static string idsFPsum {
			get {
				return ResourceManager.GetString("idsFPsum", resourceCulture);
			}
		}
		
		internal static string idsFPtail {
			get {
				return ResourceManager.GetString("idsFPtail", resourceCulture);
			}
		}
		
		internal static string idsFPTm1DrillDownMember {
			get {
				return ResourceManager.GetString("idsFPTm1DrillDownMember", resourceCulture);
			}
		}
		
		internal static string idsFPTm1FilterByLevel {
			get {
				return ResourceManager.GetString("idsFPTm1FilterByLevel", resourceCulture);
			}
		}
		
		internal static string idsFPTm1FilterByPattern {
			get {
				return ResourceManager.GetString("idsFPTm1FilterByPattern", resourceCulture);
			}
		}
		
		internal static string idsFPTm1Sort {
			get {
				return ResourceManager.GetString("idsFPTm1Sort", resourceCulture);
			}
		}
		
		internal static string idsFPTm1SortByIndex {
			get {
				return ResourceManager.GetString("idsFPTm1SortByIndex", resourceCulture);
			}
		}
		
		internal static string idsFPTm1SubsetAll {
			get {
				return ResourceManager.GetString("idsFPTm1SubsetAll", resourceCulture);
			}
		}
		
		internal static string idsFPtoggledrillstate {
			get {
				return ResourceManager.GetString("idsFPtoggledrillstate", resourceCulture);
			}
		}
		
		internal static string idsFPtopcount {
			get {
				return ResourceManager.GetString("idsFPtopcount", resourceCulture);
			}
		}
		
		internal static string idsFPtoppercent {
			get {
				return ResourceManager.GetString("idsFPtoppercent", resourceCulture);
			}
		}
		
		internal static string idsFPtopsum {
			get {
				return ResourceManager.GetString("idsFPtopsum", resourceCulture);
			}
		}
		
		internal static string idsFPtupletostr {
			get {
				return ResourceManager.GetString("idsFPtupletostr", resourceCulture);
			}
		}
		
		internal static string idsFPunion {
			get {
				return ResourceManager.GetString("idsFPunion", resourceCulture);
			}
		}
		
		internal static string idsFPuniquenameD {
			get {
				return ResourceManager.GetString("idsFPuniquenameD", resourceCulture);
			}
		}
		
		internal static string idsFPuniquenameH {
			get {
				return ResourceManager.GetString("idsFPuniquenameH", resourceCulture);
			}
		}
		
		internal static string idsFPuniquenameL {
			get {
				return ResourceManager.GetString("idsFPuniquenameL", resourceCulture);
			}
		}
		
		internal static string idsFPuniquenameM {
			get {
				return ResourceManager.GetString("idsFPuniquenameM", resourceCulture);
			}
		}
		
		internal static string idsFPusername {
			get {
				return ResourceManager.GetString("idsFPusername", resourceCulture);
			}
		}
		
		internal static string idsFPvalidmeasure {
			get {
				return ResourceManager.GetString("idsFPvalidmeasure", resourceCulture);
			}
		}
		
		internal static string idsFPvalueM {
			get {
				return ResourceManager.GetString("idsFPvalueM", resourceCulture);
			}
		}
		
		internal static string idsFPvar {
			get {
				return ResourceManager.GetString("idsFPvar", resourceCulture);
			}
		}
		
		internal static string idsFPvariance {
			get {
				return ResourceManager.GetString("idsFPvariance", resourceCulture);
			}
		}
		
		internal static string idsFPvarianceP {
			get {
				return ResourceManager.GetString("idsFPvarianceP", resourceCulture);
			}
		}
		
		internal static string idsFPvarP {
			get {
				return ResourceManager.GetString("idsFPvarP", resourceCulture);
			}
		}
		
		internal static string idsFPvisualtotals {
			get {
				return ResourceManager.GetString("idsFPvisualtotals", resourceCulture);
			}
		}
		
		internal static string idsFPwtd {
			get {
				return ResourceManager.GetString("idsFPwtd", resourceCulture);
			}
		}
		
		internal static string idsFPytd {
			get {
				return ResourceManager.GetString("idsFPytd", resourceCulture);
			}
		}
		
		internal static string idsParse01 {
			get {
				return ResourceManager.GetString("idsParse01", resourceCulture);
			}
		}
		
		internal static string idsParse02 {
			get {
				return ResourceManager.GetString("idsParse02", resourceCulture);
			}
		}
		
		internal static string idsParse03 {
			get {
				return ResourceManager.GetString("idsParse03", resourceCulture);
			}
		}
		
		internal static string idsParse04 {
			get {
				return ResourceManager.GetString("idsParse04", resourceCulture);
			}
		}
		
		internal static string idsParse05 {
			get {
				return ResourceManager.GetString("idsParse05", resourceCulture);
			}
		}
		
		internal static string idsParse06 {
			get {
				return ResourceManager.GetString("idsParse06", resourceCulture);
			}
		}
		
		internal static string idsParse07 {
			get {
				return ResourceManager.GetString("idsParse07", resourceCulture);
			}
		}
	}
}
