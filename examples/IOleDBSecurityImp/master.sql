-- Server data for the access account (MariaDB dialect, loaded by stubs/SqlServer/start.sh): the `actaccess` login
-- (it takes the placeholder passwords that the accounting-link plug-in and IOleDBSecurityImp log in with), the `actadmin` login, and
-- master's sp_get_ptaai, which hands out actadmin's password encrypted with the program's cipher
-- (Act.Framework.Interop.Security: AES-CBC, UTF-16 text, Base64; key a/lks54ZQnkju7M137E1bw==, IV AezkBwdD8i7/9KhxOAWj6g==).
CREATE DATABASE IF NOT EXISTS master;
CREATE OR REPLACE TABLE master.ptaai (PTAAI VARCHAR(128) NOT NULL);
INSERT INTO master.ptaai VALUES ('ra6H8GI1FsB6Rsd7zSqOaVLIsFMyOD5VaaNNf94ZAoQ=');
CREATE OR REPLACE PROCEDURE master.sp_get_ptaai(OUT PTAAI VARCHAR(128)) SQL SECURITY DEFINER
	SELECT p.PTAAI INTO PTAAI FROM master.ptaai p LIMIT 1;
CREATE OR REPLACE USER 'actaccess'@'localhost' IDENTIFIED VIA mysql_native_password USING PASSWORD('<db-access-password>')
	OR mysql_native_password USING PASSWORD('<ACTACCESS_PASSWORD>');
GRANT EXECUTE ON PROCEDURE master.sp_get_ptaai TO 'actaccess'@'localhost';
CREATE OR REPLACE USER 'actadmin'@'localhost' IDENTIFIED BY 'Act7Admin!';
GRANT ALL ON *.* TO 'actadmin'@'localhost';
