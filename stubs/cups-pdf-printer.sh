#!/bin/bash
# Printer stand-in: there is no printer here, so CUPS with the cups-pdf virtual printer takes its place.
# Installs cups, printer-driver-cups-pdf, cups-client and cups-bsd if missing, starts /usr/sbin/cupsd
# without systemd, adds the queue PDF and makes it the default. Printed pages land as PDF files in
# cups-pdf's Out folder (/etc/cups/cups-pdf.conf; ${HOME}/PDF by default). Safe to run again.
set -e

packages="cups printer-driver-cups-pdf cups-client cups-bsd"
missing=""
for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"; done
if [ -n "$missing" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $missing
fi

# Keeps landscape pages unrotated: the (commented) default Ghostscript call, with -dAutoRotatePages=/None
# (cups-pdf reads its configuration for every job).
conf=/etc/cups/cups-pdf.conf
grep -q '^GSCall' "$conf" || sed -i 's|^#\(GSCall .*\)$|\1|' "$conf"
if grep -q '^GSCall.*-dAutoRotatePages=' "$conf"; then
  sed -i '/^GSCall/ s|-dAutoRotatePages=/[A-Za-z]*|-dAutoRotatePages=/None|' "$conf"
else
  sed -i '/^GSCall/ s|-sOutputFile|-dAutoRotatePages=/None -sOutputFile|' "$conf"
fi

# Without systemd nothing starts the scheduler; cupsd forks and is ready in well under a second.
if ! lpstat -r 2>/dev/null | grep -q "is running"; then
  /usr/sbin/cupsd
  for i in $(seq 50); do
    lpstat -r 2>/dev/null | grep -q "is running" && break
    sleep 0.1
  done
fi

lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
lpstat -d
