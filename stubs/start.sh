# Starts the stand-ins of stubs/ on this machine, when they are not running yet, and exports the
# settings that point the program at them. Source it: . stubs/start.sh
#   SMTP (aiosmtpd from Debian's python3-aiosmtpd, STARTTLS with a self-signed certificate that
#   the program trusts through SSL_CERT_FILE) on 127.0.0.1:2526, its mails in $LOCATIONS_STUBS/mail/new;
#   INSEE's series service on 127.0.0.1:8731; the CardDAV address book on 127.0.0.1:8732, its
#   cards in $LOCATIONS_STUBS/carddav.
stubs_dir=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
export LOCATIONS_STUBS=${LOCATIONS_STUBS:-/tmp/locations-stubs}
mkdir -p "$LOCATIONS_STUBS"/mail/{tmp,new,cur} "$LOCATIONS_STUBS/carddav"
if ! /usr/bin/python3 -c "import aiosmtpd" 2>/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq python3-aiosmtpd >/dev/null
fi
if [ ! -f "$LOCATIONS_STUBS/cert.pem" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost -addext subjectAltName=DNS:localhost \
        -keyout "$LOCATIONS_STUBS/key.pem" -out "$LOCATIONS_STUBS/cert.pem" 2>/dev/null
fi
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
listening 2526 || nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2526 --tlscert "$LOCATIONS_STUBS/cert.pem" \
    --tlskey "$LOCATIONS_STUBS/key.pem" -c aiosmtpd.handlers.Mailbox "$LOCATIONS_STUBS/mail" >"$LOCATIONS_STUBS/smtp.log" 2>&1 &
listening 8731 || nohup /usr/bin/python3 "$stubs_dir/insee/server.py" 8731 >"$LOCATIONS_STUBS/insee.log" 2>&1 &
listening 8732 || nohup /usr/bin/python3 "$stubs_dir/carddav/server.py" 8732 "$LOCATIONS_STUBS/carddav" >"$LOCATIONS_STUBS/carddav.log" 2>&1 &
for port in 2526 8731 8732; do
    for _ in $(seq 50); do listening $port && break; sleep 0.2; done
done
export SSL_CERT_FILE="$LOCATIONS_STUBS/cert.pem"
export SmtpSettings__Server=localhost SmtpSettings__Port=2526
export InseeIrlUrl="http://127.0.0.1:8731/series/sdmx/data/SERIES_BDM/001515333?lastNObservations=1"
export NextCloudContactsUrl="http://127.0.0.1:8732/nextcloud/remote.php/dav/addressbooks/users/contactsuser/contacts/"
