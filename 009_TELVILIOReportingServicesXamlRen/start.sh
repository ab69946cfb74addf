#!/usr/bin/env bash
# start.sh [install|uninstall] [folder]
# install (default): lays out a report-server machine in the folder (default /tmp/xamlren): registry
# keys of two report-server instances, a report-server folder per instance with rsreportserver.config
# and rssrvpolicy.config, and the setup folder with the installer and placeholder extension files
# (the second instance starts with the extension installed); then runs the installer's Install and
# Commit under Xvfb, or on $DISPLAY where set (set NOSTART=1 to lay out only). uninstall: runs its Uninstall on that folder.
# Mono's installutil gives the installer no Context (Commit then fails with "Unable to load
# assembly") and calls Install for /u, so the installer is called here as installutil would call it.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
mode=${1:-install}
root=${2:-/tmp/xamlren}
run() {
  cd "$root/setup"
  x=(); [ -n "${DISPLAY:-}" ] || x=(xvfb-run -a)   # a display of its own unless one is given
  MONO_REGISTRY_PATH="$root/registry" MONO_IOMAP=all "${x[@]}" csharp -r:System.Configuration.Install \
    -r:TELVILIO.ReportingServices.XamlRendering.Installer.dll -e "
    var installer = new TELVILIO.ReportingServices.XamlRendering.Installer.ExtInstaller();
    installer.Context = new System.Configuration.Install.InstallContext();
    installer.Context.Parameters[\"assemblypath\"] = \"$root/setup/TELVILIO.ReportingServices.XamlRendering.Installer.dll\";
    var state = new System.Collections.Hashtable();
    $1"
}
if [ "$mode" = uninstall ]; then run "installer.Uninstall(state);"; exit 0; fi
rm -rf "$root"
mkdir -p "$root/setup"

dotnet build "$here/TELVILIO.ReportingServices.XamlRendering.Installer.csproj" -v q -nologo >/dev/null
cp "$here"/bin/Debug/net48/*.dll "$root/setup/"
ext=TELVILIO.ReportingServices.XamlRendering.2008
echo "placeholder extension assembly" > "$root/setup/$ext.dll"
echo "placeholder extension symbols" > "$root/setup/$ext.pdb"

value() { printf '<value name="%s"\ntype="string">%s</value>\n' "$1" "$2"; }
sql="$root/registry/LocalMachine/software/microsoft/microsoft sql server"
mkdir -p "$sql/instance names/rs"
{ echo "<values>"; value MSSQLSERVER MSRS10.MSSQLSERVER; value REPORTS2 MSRS10_50.REPORTS2; echo "</values>"; } \
  > "$sql/instance names/rs/values.xml"

for inst in MSRS10.MSSQLSERVER:10.0.1600.22 MSRS10_50.REPORTS2:10.50.1600.1; do
  key=${inst%%:*} version=${inst#*:}
  path="$root/$key/Reporting Services"
  mkdir -p "$sql/${key,,}/setup" "$path/ReportServer/bin"
  { echo "<values>"; value Version "$version"; value SQLPath "$path"; value ProductCode "{00000000-0000-0000-0000-000000000000}"; echo "</values>"; } \
    > "$sql/${key,,}/setup/values.xml"
  if [ "$key" = MSRS10_50.REPORTS2 ]; then
    render="<Extension Name=\"XAML\" Type=\"TELVILIO.ReportingServices.XamlRendering.XamlRenderer,$ext\" />"
    group="<CodeGroup class=\"UnionCodeGroup\" version=\"1\" Name=\"TELVILIOCodeGroup\" Description=\"\" PermissionSetName=\"FullTrust\"><IMembershipCondition class=\"UrlMembershipCondition\" version=\"1\" Url=\"$path/ReportServer/bin/$ext.dll\" /></CodeGroup>"
    cp "$root/setup/$ext.dll" "$path/ReportServer/bin/"
  else
    render="" group=""
  fi
  cat > "$path/ReportServer/rsreportserver.config" <<XML
<Configuration>
  <Extensions>
    <Render>
      <Extension Name="XML" Type="Microsoft.ReportingServices.Rendering.DataRenderer.XmlDataReport,Microsoft.ReportingServices.DataRendering" />
      $render
    </Render>
  </Extensions>
</Configuration>
XML
  cat > "$path/ReportServer/rssrvpolicy.config" <<XML
<configuration>
  <mscorlib>
    <security>
      <policy>
        <PolicyLevel version="1">
          <CodeGroup class="FirstMatchCodeGroup" version="1" PermissionSetName="Nothing">
            <IMembershipCondition class="AllMembershipCondition" version="1" />
            <CodeGroup class="FirstMatchCodeGroup" version="1" PermissionSetName="Execution">
              <IMembershipCondition class="ZoneMembershipCondition" version="1" Zone="MyComputer" />
              $group
            </CodeGroup>
          </CodeGroup>
        </PolicyLevel>
      </policy>
    </security>
  </mscorlib>
</configuration>
XML
done

[ -n "${NOSTART:-}" ] && exit 0
run "installer.Install(state); installer.Commit(state);"
